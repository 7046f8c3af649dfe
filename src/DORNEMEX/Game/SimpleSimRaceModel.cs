using System;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.GameState;
using DORNEMEX.TrackData;

namespace DORNEMEX.Game
{
  public class SimpleSimRaceModel : ISimRaceModel, IRaceRecordSupplier, ICarPassportListSupplier
  {
    private class ParticipantSessionEntry
    {
      public int startPos;
      public int endPos;
      public List<IncidentPacket> incidents;
      public float fastestLap;
      public float totalRaceTime;
      public int lapsLed;
      public int lapsCompleted;
      public int lapsDown;
      public int speedRating;
    };

    private enum SessionType { ST_RACE_FINAL, ST_RACE_STAGE, ST_QUALIFY};

    private class ParticipantRaceResult
    {
      public ParticipantRaceResult(CarEntry car_entry)
      {
        carEntry = car_entry;
        raceStageEntries = new List<ParticipantSessionEntry>();
      }

      public ParticipantSessionEntry GetEntryForSessionType(SessionType type, int stage_idx = -1)
      {
        switch(type)
        {
          case SessionType.ST_QUALIFY: { return qualifyEntry; }
          case SessionType.ST_RACE_STAGE: { return raceStageEntries[stage_idx]; }
          case SessionType.ST_RACE_FINAL: { return raceFinalEntry; }
        }
        return raceFinalEntry;
      }

      public void SetEntryForSessionType(ParticipantSessionEntry entry, SessionType type, int stage_idx = -1)
      {
        switch(type)
        {
          case SessionType.ST_QUALIFY: { qualifyEntry = entry; } break;
          case SessionType.ST_RACE_STAGE:
          {
            if (stage_idx == raceStageEntries.Count)
            {
              raceStageEntries.Add(entry);
            }
            else
            {
              raceStageEntries[stage_idx] = entry;
            }
          } break;
          case SessionType.ST_RACE_FINAL: { raceFinalEntry = entry; } break;
        }
      }

      public CarEntry carEntry;
      public ParticipantSessionEntry qualifyEntry;
      public List<ParticipantSessionEntry> raceStageEntries;
      public ParticipantSessionEntry raceFinalEntry;
    };

    private List<ParticipantRaceResult> m_participant_race_results;
    private IEventInfo m_event_info;
    private int m_player_idx;

    public SimpleSimRaceModel(ISeasonProgress season_progress, List<CarEntry> car_entries, float chassis_rating = 100.0f)
    {
      do_race(season_progress, car_entries, chassis_rating);
    }

    /// <summary>
    /// Runs the whole weekend once: qualifying, then stage sessions when stages are enabled, then
    /// the final, all sharing one running order.
    /// </summary>
    private void do_race(ISeasonProgress season_progress, List<CarEntry> car_entries, float chassis_rating)
    {
      m_event_info = season_progress.GetSeasonInfo().seasonEventList[season_progress.GetCurrentEventIdx()].eventInfo;

      DriverRankingCategory driver_ranking_set = m_event_info.track.driverRankingCategory;

      // pre-sort the list of driver in rank order
      car_entries.Sort(delegate(CarEntry a, CarEntry b) 
      {
        // A null entry compares equal to everything, so it stays wherever the sort leaves it.
        if (a == null || b == null)
        {
          return 0;
        }
        else
        {
          int rank_a = a.persona.aiSkill.GetRank(driver_ranking_set);
          int rank_b = b.persona.aiSkill.GetRank(driver_ranking_set);          
          return rank_a - rank_b;
        }
      });

      // Holds indices into m_participant_race_results in current running order; each session
      // reshuffles it and the next session starts from that order.
      List<int> racing_position_list = new List<int>();
      ParticipantId player_id = season_progress.GetPlayerParticipantId();
      // Stays -1 when no entry matches the player, which turns off the player-specific range and
      // overrides below.
      m_player_idx = -1;
      m_participant_race_results = new List<ParticipantRaceResult>();
      for (int car_idx = 0; car_idx < car_entries.Count; ++car_idx)
      {
        racing_position_list.Add(car_idx);

        if (car_entries[car_idx].passport.participant_id == player_id)
        {
          m_player_idx = car_idx;
        }

        m_participant_race_results.Add(new ParticipantRaceResult(car_entries[car_idx]));
      }

      do_session(SessionType.ST_QUALIFY, season_progress, m_participant_race_results, racing_position_list, m_player_idx, chassis_rating);
      TrackSettings.Data track_settings = DORNEMEX.GameState.GSProxy.gameState.GetTrackSettingsData();
      if(track_settings.enableStages == TrackSettingsConfig.EnableStagesType.ENABLED)
      {
        int season_idx = season_progress.GetCurrentEventIdx();
        SeasonEvent season_event = season_progress.GetSeasonInfo().seasonEventList[season_idx];
        // The final counts as one stage, so only num_stages - 1 stage sessions run before it.
        int num_stages = has_four_stages(season_event.eventInfo) ? 4 : 3;
        for (int ii = 0; ii < (num_stages - 1); ++ii)
        {
          do_session(SessionType.ST_RACE_STAGE, season_progress, m_participant_race_results, racing_position_list, m_player_idx, chassis_rating);
        }
      }
      do_session(SessionType.ST_RACE_FINAL, season_progress, m_participant_race_results, racing_position_list, m_player_idx, chassis_rating);
    }

    private void do_session(SessionType session_type, 
      ISeasonProgress season_progress,
      List<ParticipantRaceResult> results, 
      List<int> positions, 
      int player_idx, 
      float chassis_rating)
    {
      // Stage sessions append at the next free slot: after two stage sessions this is 2, which
      // SetEntryForSessionType adds to the list.
      int stage_idx = -1;
      if (session_type == SessionType.ST_RACE_STAGE && results[0].raceStageEntries != null)
      {
        stage_idx = results[0].raceStageEntries.Count;
      }

      // create initial entries
      for (int ii = 0; ii < positions.Count; ++ii)
      {
        ParticipantSessionEntry entry = new ParticipantSessionEntry();
        entry.startPos = ii;
        
        int result_idx = positions[ii];
        results[result_idx].SetEntryForSessionType(entry, session_type, stage_idx);
      }

      // Fractions of the field size bounding where the player may be swapped to; a lower chassis
      // rating pushes the window toward the back.
      float percent_range_good_low = 0.44f;
      float percent_range_good_high = 0.66f;
      if (chassis_rating <= 85)
      {
        percent_range_good_low = 0.88f;
        percent_range_good_high = 1.0f;
      }
      else if (chassis_rating <= 95)
      {
        percent_range_good_low = 0.66f;
        percent_range_good_high = 0.88f;
      }

      // With 20 cars and rating 90: the window is 13 to 18, so the player's slot is swapped with
      // one from 13 to 17.
      int percent_good_low = Mathf.RoundToInt(percent_range_good_low * results.Count);
      int percent_good_high = Mathf.RoundToInt(percent_range_good_high * results.Count);

      // With 20 cars, slots 0-3 shuffle only within the top 4 and slots 4-9 within the first 10;
      // the rest may swap anywhere later in the order.
      int top_pos_count = Mathf.RoundToInt(results.Count * 0.2f);
      int mid_pos_count = Mathf.RoundToInt(results.Count * 0.5f);

      // calculate new ordering
      for (int ii = 0; ii < positions.Count; ++ii)
      {
        int ranage_high_idx = positions.Count;
        int ranage_low_idx = ii;
        if (ii < top_pos_count)
        {
          ranage_high_idx = top_pos_count;
        }
        else if(ii < mid_pos_count)
        {
          ranage_high_idx = mid_pos_count;
        }

        if (positions[ii] == player_idx)
        {
          ranage_low_idx = percent_good_low;
          ranage_high_idx = percent_good_high;
        }
        
        // Integer Random.Range excludes the upper bound, so new_pos is always below
        // positions.Count; when low equals high it returns low.
        int new_pos = UnityEngine.Random.Range(ranage_low_idx, ranage_high_idx);

        int temp = positions[ii];
        positions[ii] = positions[new_pos];
        positions[new_pos] = temp;
      }

      // override the new order for the player
      int player_pos_idx = positions.FindIndex(delegate(int car) { return car == player_idx; });
      if (player_idx >= 0 && should_player_finish_first())
      {
        int player_pos = positions[0];
        positions[0] = positions[player_pos_idx];
        positions[player_pos_idx] = player_pos;
      }

      if (player_idx >= 0 && should_player_finish_last())
      {
        int last_pos_idx = positions.Count - 1;
        int player_pos = positions[last_pos_idx];
        positions[last_pos_idx] = positions[player_pos_idx];
        positions[player_pos_idx] = player_pos;
      }
      
      int laps = 1;
      if (session_type == SessionType.ST_RACE_STAGE)
      {
        laps = get_stage_laps();
      }

      if (session_type == SessionType.ST_RACE_FINAL)
      {
        laps = get_final_race_laps();
      }

      // Only the player's final entry gets incidents; every other entry gets an empty list.
      FakeIncidentCreator incident_creator = new FakeIncidentCreator();

      for (int ii = 0; ii < positions.Count; ++ii)
      {
        int result_idx = positions[ii];
        ParticipantSessionEntry entry = results[result_idx].GetEntryForSessionType(session_type, stage_idx);
        entry.endPos = ii;
        entry.fastestLap = 999.0f;
        // Fixed placeholder time and lap values; race time and laps are not simulated per car.
        entry.totalRaceTime = 499500.0f;
        entry.incidents = new List<IncidentPacket>();
        if (positions[ii] == player_idx && session_type == SessionType.ST_RACE_FINAL)
        {
          entry.incidents = incident_creator.CreateIncidents(season_progress, laps);
        }
        entry.lapsCompleted = laps;
        // The session leader is credited with every lap; everyone else leads none.
        entry.lapsLed = (ii == 0) ? laps : 0;
        entry.lapsDown = 0;
        entry.speedRating = 85;
      }
    }

    private bool has_four_stages(IEventInfo e)
    {
      // Four stages only when stage 3 ends after stage 2 and is set at all.
      return e.stage2EndLap < e.stage3EndLap && e.stage3EndLap > 0;
    }

    private bool should_sort_by_track_skill(SessionType type)
    {
      return type == SessionType.ST_QUALIFY;
    }

    private bool should_player_finish_last()
    {
      return false; //should only be true for testing
    }

    private bool should_player_finish_first()
    {
      return false; //should only be true for testing
    }

    private int get_stage_laps()
    {
      TrackSettings.Data trackSettings = DORNEMEX.GameState.GSProxy.gameState.GetTrackSettingsData();
      // Returns 0 laps when stages are off, so callers must not assume a stage has laps.
      if (trackSettings.enableStages == TrackSettingsConfig.EnableStagesType.DISABLED)
      {
        return 0;
      }
      
      int total_race_laps = TrackSettingsConfig.GetRaceLengthInfo(trackSettings.raceLength).GetLapCountForEvent(m_event_info.id).aMain;
      // Floors the even split: 200 laps over 3 stages gives 66 per stage.
      int laps_per_stage = Mathf.FloorToInt((float)total_race_laps / (float)get_num_stages() );
      return laps_per_stage;
    }

    private int get_final_race_laps()
    {
      TrackSettings.Data trackSettings = DORNEMEX.GameState.GSProxy.gameState.GetTrackSettingsData();
      int total_race_laps = TrackSettingsConfig.GetRaceLengthInfo(trackSettings.raceLength).GetLapCountForEvent(m_event_info.id).aMain;
      if (trackSettings.enableStages == TrackSettingsConfig.EnableStagesType.DISABLED)
      {
        return total_race_laps;
      }

      int laps_per_stage = get_stage_laps();

      int num_stages_prior_to_final = (get_num_stages() - 1);

      //account for final race laps not evenly divisible
      int final_race_laps = total_race_laps - (laps_per_stage * num_stages_prior_to_final);

      return final_race_laps;
    }

    private int get_num_stages()
    {
      // Starts at 1 for the final and adds one for each stage end lap set above zero.
      int num_stages = 1;
      if (m_event_info.stage1EndLap > 0)
        num_stages++;
      if (m_event_info.stage2EndLap > 0)
        num_stages++;
      if (m_event_info.stage3EndLap > 0)
        num_stages++;

      return num_stages;
    }

    private int get_laps_led_by_car(int car)
    {
      ParticipantRaceResult r = m_participant_race_results[car];
      // Sums final and stage laps led; requires the final to have run so raceFinalEntry is set.
      int ans = r.raceFinalEntry.lapsLed;
      for (int ii = 0; ii < r.raceStageEntries.Count; ++ii)
      {
        ans += r.raceStageEntries[ii].lapsLed;
      }

      return ans;
    }

    CarPassport ICarPassportListSupplier.GetPassport(int car)
    {
      return m_participant_race_results[car].carEntry.passport;
    }

    int ICarPassportListSupplier.GetRacingCarCount()
    {
      return m_participant_race_results.Count;
    }

    int IRaceRecordSupplier.GetLapsLedByCar(int car)
    {
      return get_laps_led_by_car(car);
    }

    int IRaceRecordSupplier.GetMostLedLaps()
    {
      int ans = 0;
      for (int ii = 0; ii < m_participant_race_results.Count; ++ii)
      {
        int x = get_laps_led_by_car(ii);
        if (ans < x)
        {
          ans = x;
        }
      }
      return ans;
    }

    int IRaceRecordSupplier.GetPlaceByCar(int car)
    {
      return m_participant_race_results[car].raceFinalEntry.endPos;
    }

    int IRaceRecordSupplier.GetLapsAccruedByCar(int car)
    {
      ParticipantRaceResult r = m_participant_race_results[car];
      int ans = r.raceFinalEntry.lapsCompleted;
      for (int ii = 0; ii < r.raceStageEntries.Count; ++ii)
      {
        ans += r.raceStageEntries[ii].lapsCompleted;
      }

      return ans;
    }

    int IRaceRecordSupplier.GetLapsDownByCar(int car)
    {
      ParticipantRaceResult r = m_participant_race_results[car];
      int ans = r.raceFinalEntry.lapsDown;
      for (int ii = 0; ii < r.raceStageEntries.Count; ++ii)
      {
        ans += r.raceStageEntries[ii].lapsDown;
      }

      return ans;
    }

    float IRaceRecordSupplier.GetRaceTimeByCar(int car)
    {
      ParticipantRaceResult r = m_participant_race_results[car];
      float ans = r.raceFinalEntry.totalRaceTime;
      for (int ii = 0; ii < r.raceStageEntries.Count; ++ii)
      {
        ans += r.raceStageEntries[ii].totalRaceTime;
      }

      return ans;
    }

    int IRaceRecordSupplier.GetCarByPlace(int place)
    {
      // Returns -1 when no car finished in that place.
      return m_participant_race_results.FindIndex(delegate(ParticipantRaceResult r) { return r.raceFinalEntry.endPos == place; });
    }

    ISPParticipantRaceResults[] ISimRaceModel.GetResults()
    {
      List<ISPParticipantRaceResults> results_list = new List<ISPParticipantRaceResults>();
      for (int ii = 0; ii < m_participant_race_results.Count; ++ii)
      {
        ParticipantRaceResult r = m_participant_race_results[ii];
        ParticipantId participant_id = r.carEntry.passport.participant_id;
        PersonaId persona_id = r.carEntry.passport.persona_id;

        int points = 0;
        int num_stages_won = 0;
        int most_laps_led = r.raceFinalEntry.lapsLed;
        int laps_completed = r.raceFinalEntry.lapsCompleted;
        float fastest_lap_time = r.raceFinalEntry.fastestLap;
        int speed_rating = r.raceFinalEntry.speedRating;
        // Place index threshold: endPos below it yields 1, at or above it 0; showcase events lower
        // it to 20.
        int event_prize_position = 25;

        ICareerProgress careerProgress = GSProxy.gameState.GetCareerProgress();

        if (careerProgress != null)
        {
          // Only consulted when career progress exists; otherwise the threshold stays 25.
          LeagueType leagueType = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
          bool event_is_showcase = careerProgress.IsEventShowcase(leagueType, m_event_info.id);
          if (event_is_showcase)
          {
            event_prize_position = 20;
          }
        }

        int event_top_25_prize = r.raceFinalEntry.endPos < event_prize_position ? 1 : 0;

        // Stage entries add points, stage wins, laps led and the best lap on top of the final's
        // values.
        for (int jj = 0; jj < r.raceStageEntries.Count; ++jj)
        {
          points += StagePointsHelper.GetPointsForPlace(r.raceStageEntries[jj].endPos);
          if (r.raceStageEntries[jj].endPos == 0)
          {
            num_stages_won++;
          }

          most_laps_led += r.raceStageEntries[jj].lapsLed;
          laps_completed += r.raceStageEntries[jj].lapsCompleted;

          if (fastest_lap_time > r.raceStageEntries[jj].fastestLap)
          {
            fastest_lap_time = r.raceStageEntries[jj].fastestLap;
          }

          if (speed_rating < r.raceStageEntries[jj].speedRating)
          {
            speed_rating = r.raceStageEntries[jj].speedRating;
          }
        }

        results_list.Add(new DORNEMEX.GameState.SeasonProgress.SPParticipantRaceResults(
                          participant_id, 
                          persona_id, 
                          points, 
                          num_stages_won, 
                          most_laps_led, 
                          laps_completed, 
                          r.raceFinalEntry.endPos,
                          r.qualifyEntry.endPos,
                          fastest_lap_time,
                          speed_rating,
                          event_top_25_prize ));
      }

      return results_list.ToArray();
    }

    List<IncidentPacket> ISimRaceModel.GetIncidentsWithPersona(PersonaId persona_id)
    {
      // Incidents are merged per other persona, keeping the one with the highest incident type
      // value.
      ParticipantRaceResult result = m_participant_race_results.Find(delegate(ParticipantRaceResult r) { return r.carEntry.persona.id == persona_id; });
      List<IncidentPacket> incidents = new List<IncidentPacket>();

      for (int i = 0; i < result.raceStageEntries.Count; ++i)
      {
        for (int j = 0; j < result.raceStageEntries[i].incidents.Count; ++j)
        {
          int i_idx = incidents.FindIndex(delegate(IncidentPacket x) { return x.personaId == result.raceStageEntries[i].incidents[j].personaId; });

          if (i_idx < 0)
          {
            incidents.Add(result.raceStageEntries[i].incidents[j]);
          }
          else
          {
            if ((int)incidents[i_idx].incidentType < (int)result.raceStageEntries[i].incidents[j].incidentType)
            {
              incidents[i_idx] = result.raceStageEntries[i].incidents[j];
            }
          }
        }
      }

      for (int i = 0; i < result.raceFinalEntry.incidents.Count; ++i)
      {
        int i_idx = incidents.FindIndex(delegate (IncidentPacket x) { return x.personaId == result.raceFinalEntry.incidents[i].personaId; });

        if (i_idx < 0)
        {
          incidents.Add(result.raceFinalEntry.incidents[i]);
        }
        else
        {
          if ((int)incidents[i_idx].incidentType < (int)result.raceFinalEntry.incidents[i].incidentType)
          {
            incidents[i_idx] = result.raceFinalEntry.incidents[i];
          }
        }
      }

      return incidents;
    }

    RaceResultsHandler ISimRaceModel.GetRaceResultsHandler()
    {
      TrackId track_id = m_event_info.track.id;
      LeagueType leagueType = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
      TrackRecord track_record = DORNEMEX.GameState.GSProxy.playerState.GetTrackRecord(leagueType, track_id, 0);

      RaceResultsHandler result_handler = new RaceResultsHandler(track_id, m_event_info.id, track_record);

      PlayerRaceResult.PRInput input = new PlayerRaceResult.PRInput();
      input.car = m_player_idx;
      input.track_rating = track_record.rating;
      input.track_length = m_event_info.track.trackLength;

      // Looks up the player by IsPlayerCar rather than m_player_idx.
      ParticipantRaceResult player_result = m_participant_race_results.Find(delegate(ParticipantRaceResult r) { return r.carEntry.IsPlayerCar(); });

      // Each incident adds a weight; the sum is clamped to 0.1-1.0 and caps the random damage per
      // system.
      float total_incident_weight = 0.0f;
      for (int ii = 0; ii < player_result.raceFinalEntry.incidents.Count; ++ii)
      {
        switch (player_result.raceFinalEntry.incidents[ii].incidentType)
        {
          case PhysType.AIIncidentType.None: { total_incident_weight += 0.001f; } break;
          case PhysType.AIIncidentType.Mild: { total_incident_weight += 0.05f; } break;
          case PhysType.AIIncidentType.Moderate: { total_incident_weight += 0.2f; } break;
          case PhysType.AIIncidentType.Severe: { total_incident_weight += 0.4f; } break;
          case PhysType.AIIncidentType.PleasantInteraction: { total_incident_weight += 0.001f; } break;
        }
      }

      total_incident_weight = DORNEMEXMath.Bound(total_incident_weight, 0.1f, 1.0f);

      NHostData.DamageReport damage_report = new NHostData.DamageReport();
      // Each damage value is drawn between 0.05 and the clamped weight; with no incidents the cap
      // is 0.1.
      damage_report.damage_aero = UnityEngine.Random.Range(0.05f, total_incident_weight);
      damage_report.damage_chassis = UnityEngine.Random.Range(0.05f, total_incident_weight);
      damage_report.damage_engine = UnityEngine.Random.Range(0.05f, total_incident_weight);
      damage_report.damage_radiator = UnityEngine.Random.Range(0.05f, total_incident_weight);

      result_handler.NotifyRaceFinished(this, this, input, damage_report);

      return result_handler;
    }
  }
}
