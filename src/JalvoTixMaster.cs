/*
 * Runs one race session on top of the native physics library: Startup configures and starts the
 * simulation, NotifyUpdate is called every frame to pull the latest physics packet, race-control
 * message and stage status, and the Notify* methods react to a session ending or restarting. A
 * single instance is reachable through the static global set in the constructor and cleared in
 * Destroy. Lap and race-over callbacks arrive from the record provider during NotifyUpdate and are
 * forwarded to the network connection for player 0 only. When a race finishes, results go to the
 * results handler, season standings, leaderboards and analytics, with a separate path that
 * consolidates heat results. Camera and focus calls are passed straight through to the viewport
 * manager created in Startup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class JalvoTixMaster
{
  /// <summary>
  /// Each new instance replaces the static global, so GetGlobal and TryGlobal always return the
  /// most recently constructed one until Destroy clears it.
  /// </summary>
  public JalvoTixMaster()
  {
    JalvoTixMaster.g_global = this;
  }

  private static JalvoTixMaster g_global;
  /// <summary>
  /// Car indices of the player cars, in car-list order; a car's position in this array is its
  /// player index (0 for the first player car found), and an empty array means spectator mode.
  /// </summary>
  private int[] m_player_cars;
  private bool m_enabled;
  private int m_ai_custom_strength;
  private CRecordProvider m_record;
  private PhysType.LPhysicsPacket m_physics_packet;
  private PhysType.LDeityMessage m_deity_msg;
  private PhysType.StageStatus m_stage_status;
  private bool m_force_ai;
  /// <summary>
  /// Last race flag seen; RF_INVALID until the first flag arrives, which is what keeps that first
  /// flag from being broadcast as a change.
  /// </summary>
  private PhysType.RaceFlag m_current_flag;
  private Overlay.ISeasonStandingState m_season_standing_state;
  private ICareerStatus m_career_status_state;
  /// <summary>
  /// Set when a contest-over notification has been handled for the current mode so
  /// NotifyAboutToRestartRaceMode does not repeat it; cleared by NotifyNewRaceMode.
  /// </summary>
  private bool m_did_notify_contest_over;
  /// <summary>
  /// Starts at 1 in Startup and NotifyNewRaceMode and counts down only on unpaused updates; pausing
  /// is allowed once it reaches 0.
  /// </summary>
  private int m_countdown_to_safe_pause;
  /// <summary>
  /// When non-zero, NotifyUpdate toggles the pause state as soon as the physics tick differs from
  /// this value, then resets it to 0.
  /// </summary>
  private int m_single_step_tick;
  private UnengagedPlayerDetector m_unengaged_player_detector;
  private DORNEMEXReplayHighlightsController m_replay_highlights_controller;
  private CleanDriverDetector m_player0_clean_driver_detector;
  private ViewportManager m_viewport_mgr;
  private bool m_practice_goal_beaten;
  private bool m_qualify_goal_beaten;

  public enum UnforceType
  {
    ReturnToPlayerCamera = 0,
    ReturnToPreviousCamera,
    RetainCurrentCamera
  }

  public event System.Action<int, CamTypeProperties> CameraChangedEvent;

  public event System.Action<int, int> FocusCarChangedEvent;

  public event System.Action CautionSkipped;

  public event System.Action AbandonModeEvent;

  public event System.Action AboutToRestartNewRaceModeEvent;

  public event System.Action<PhysType.RaceMode> RestartNewRaceModeEvent;

  public event System.Action<PhysType.RaceFlag> FlagStateChangedEvent;

  public event System.Action<PhysType.RaceMode> ContestResultsAreReadyEvent;

  /// <summary>
  /// Scans every car in the list and collects the index of each car that reports itself as a player
  /// car; for example, player cars at indices 0 and 5 give {0, 5}.
  /// </summary>
  private static int[] find_player_cars(CarList cl)
  {
    List<int> lst = new List<int>();
    for (int ii = 0; ii < cl.Count(); ii++)
    {
      if (cl[ii].IsPlayerCar())
      {
        lst.Add(ii);
      }
    }
    return lst.ToArray();
  }

  /// <summary>
  /// Asks the physics library to fill a new packet for the given viewport count; if the returned
  /// viewport array is longer, it is cut down so callers can rely on its length, e.g. 4 entries
  /// with num_viewports 2 keep only the first 2.
  /// </summary>
  private static PhysType.LPhysicsPacket get_physics_packet(int num_viewports)
  {
    PhysType.LPhysicsPacket pkt = new PhysType.LPhysicsPacket();
    PhysDLL.LMPhysicsGetPacket(pkt, num_viewports);
    if (num_viewports < pkt.viewport.Length)
    {
      System.Array.Resize(ref pkt.viewport, num_viewports);
    }
    return pkt;
  }

  private void update_deity_message()
  {
    PhysDLL.DeityGetMessage(m_deity_msg);
  }

  /// <summary>
  /// Remembers the old stage state before refreshing so the stage-complete report below fires once,
  /// on the transition into StageYellow, rather than on every frame the stage stays yellow.
  /// </summary>
  private void update_stage_status()
  {
    PhysType.StageState prev_state = m_stage_status.state;
    PhysDLL.StageGetStatus(m_stage_status);
    if (prev_state != m_stage_status.state && m_stage_status.state == PhysType.StageState.StageYellow)
    {
      IStageResultHandler st = DORNEMEX.GameState.GSProxy.gameState.GetStageResultHandler();
      if (st != null)
      {
        CarList cl = CarList.GetGlobal();
        PhysType.LPlaceList pll;
        PhysDLL.LMPhysicsGetPlaceList(out pll);
        // Fills one entry per place, in place order, so scids[0] is the leader; each entry pairs
        // the car index with its passport participant id.
        StageCarID[] scids = new StageCarID[pll.cnt];
        for (int pos = 0; pos < pll.cnt; ++pos)
        {
          int carID = pll.car_by_place[pos];
          scids[pos].car = carID;
          scids[pos].participant_id = cl[carID].passport.participant_id;
        }
        st.NotifyStageComplete(scids);
      }
    }
  }

  /// <summary>
  /// Raises FlagStateChangedEvent only when the flag differs from the stored one, and not for the
  /// first valid flag after RF_INVALID; the stored flag is updated either way.
  /// </summary>
  private void update_flag_status()
  {
    PhysType.RaceFlag rf = m_deity_msg.race_flag;
    if (m_current_flag == rf)
    {
      return;
    }
    bool did_previously_have_a_flag = m_current_flag != PhysType.RaceFlag.RF_INVALID;
    m_current_flag = rf;
    if (did_previously_have_a_flag)
    {
      this.FlagStateChangedEvent(m_current_flag);
    }
  }

  /// <summary>
  /// Builds a 32-bit seed from two values in 0..65534, one in the low 16 bits and one shifted into
  /// the high 16 bits; e.g. seed1 2 and seed0 3 give (2 &lt;&lt; 16) | 3 = 131075. Upper halves of
  /// 32768 or more make the result negative. When the policy asks for a consistent start, the fixed
  /// seed 0 is used instead.
  /// </summary>
  private static int make_random_seed()
  {
    if (DORNEMEX.Policy.ForceConsistentStart())
    {
      return 0;
    }
    System.Random r = new System.Random();
    int seed0 = r.Next(65535);
    int seed1 = r.Next(65535);
    return (seed1 << 16) | seed0;
  }

  /// <summary>
  /// Callback from the record provider's RaceOverEvent; returns early with no network model or
  /// connection, and also for any car other than player 0's, since GetPlayerIndex yields -1 for
  /// non-player cars.
  /// </summary>
  private void notify_race_over(int car, int laps_down, int laps_led, float racetime, int current_place)
  {
    DORNEMEX.GameState.INetGameModel ngm = DORNEMEX.GameState.GSProxy.gameState.GetNetGameModel();
    if (ngm == null)
    {
      return;
    }
    DORNEMEX.GameState.INetGameConnection ngc = ngm.Connection();
    if (ngc == null)
    {
      return;
    }
    {
      int playerIdx = this.GetPlayerIndex(car);
      if (playerIdx != 0)
      {
        return;
      }
    }

    // submit race results
    ngc.SubmitRaceTime(racetime, laps_down, current_place);
  }

  /// <summary>
  /// Callback from the record provider's NewLapEvent; non-player cars (index -1) and lap 0 are
  /// ignored, so only completed laps update the player's track record or are submitted.
  /// </summary>
  private void notify_new_lap(int car, int lap, float time, int pos)
  {
    int playerIdx = GetPlayerIndex(car);
    if (playerIdx < 0)
    {
      return;
    }

    // ignore starting
    if (lap == 0)
    {
      return;
    }

    DORNEMEX.GameState.TrackRecord tr = DORNEMEX.GameState.GSProxy.playerState.GetTrackRecord(DORNEMEXOptionsHub.GetGlobal().GetLeague(), DORNEMEXOptionsHub.GetGlobal().GetEventInfo().track.id, playerIdx);
    // A stored fastest lap of approximately zero is treated as no time yet, so the first completed
    // lap always replaces it; after that only a strictly faster lap does.
    if (Mathf.Approximately(tr.fastest_lap, 0) || tr.fastest_lap > time)
    {
      tr.fastest_lap = time;
    }

    // notify lap submission
    if (playerIdx == 0)
    {
      // The clean-driving rating covers the span since the last reset, and the reset happens
      // before the connection checks, so each lap starts a fresh rating even when offline.
      int cleanlyRating = m_player0_clean_driver_detector.GetRating();
      m_player0_clean_driver_detector.Reset();
      DORNEMEX.GameState.INetGameModel ngm = DORNEMEX.GameState.GSProxy.gameState.GetNetGameModel();
      if (ngm == null) return;
      DORNEMEX.GameState.INetGameConnection ngc = ngm.Connection();
      if (ngc == null) return;

      // submit
      ngc.SubmitLapTime(time, cleanlyRating);
    }
  }

  /// <summary>
  /// Called only from NotifyContestOver after a non-abandoned race, once the record provider has
  /// consolidated results. Spectator sessions submit nothing. The player-result step picks one of
  /// three paths (heats, season progress, plain race); then anger incidents, leaderboard data and
  /// analytics are reported independently.
  /// </summary>
  private void update_race_results()
  {
    if (IsSpectatorMode())
    {
      return;
    }
    int playerCar = GetPlayerCar(0);
    DORNEMEXOptionsHub optHub = DORNEMEXOptionsHub.GetGlobal();
    CarList cl = CarList.GetGlobal();
    CRecordProvider recordp = DORNEMEXProviderManager.GetGlobal().GetRecordProvider();
    DORNEMEXTrackRatingController trc = optHub.GetTrackRatingController();
    DORNEMEX.Game.RaceResultsHandler resHandler = optHub.GetRaceResultsHandler();
    string heatName = null;

    {
      int place = recordp.GetPlaceByCar(playerCar);
      // Places are zero-based here, so place == 0 means player 0's car won; the winner flag and
      // best lap feed the track rating before it is read into prInput below.
      trc.UpdateRatings(recordp.GetBestLapTimeByCar(playerCar), place == 0);
      DORNEMEX.Game.PlayerRaceResult.PRInput prInput = new DORNEMEX.Game.PlayerRaceResult.PRInput();
      prInput.car = playerCar;
      prInput.track_rating = trc.GetReturnRating();
      prInput.track_length = optHub.GetEventInfo().track.trackLength;

      // With heats active the finished race is one heat: the stage name is kept for analytics, the
      // heat manager moves to the next stage and skips heats with no player, and player stats are
      // not updated yet; they are updated when the event ends in update_end_of_race_heat_results.
      if (PhysDLL.HMHeatsAreActive())
      {
        int heatIdx = PhysDLL.HMGetCurrentStageIdx();
        heatName = DORNEMEX.HeatHelper.GetStageName(heatIdx);
        PhysDLL.HMAdvance();
        Overlay.OverlayHelper.SkipPlayerlessHeats();
        resHandler.NotifyRaceFinishedWithoutUpdatingPlayerStats(new DORNEMEX.Game.RaceCarPassportListSupplier(cl), recordp, prInput, recordp.GetDamageReportByPlayer(0));
      }
      else if (m_season_standing_state.HasSeasonProgress())
      {
        resHandler.NotifyRaceFinished(new DORNEMEX.Game.RaceCarPassportListSupplier(cl), recordp, prInput, recordp.GetDamageReportByPlayer(0));
        IStageResultHandler st = DORNEMEX.GameState.GSProxy.gameState.GetStageResultHandler();
        List<DORNEMEX.GameState.ISPParticipantRaceResults> prrs = new List<DORNEMEX.GameState.ISPParticipantRaceResults>();
        // Builds one standings entry per racing car in finishing order; the laps value is the race
        // length minus laps down, e.g. 200 laps with 2 laps down gives 198, and the qualifying
        // place comes from the qualify manager for the same car.
        for (int ii = 0; ii < cl.GetRacingCarCount(); ++ii)
        {
          int carID = recordp.GetCarByPlace(ii);
          PhysType.DetailedQualifyResult dqr;
          PhysDLL.QMGetQualifyResult(out dqr, carID);
          DORNEMEX.GameState.SeasonProgress.SPParticipantRaceResults prr = new DORNEMEX.GameState.SeasonProgress.SPParticipantRaceResults(cl[carID].passport.participant_id, cl[carID].passport.persona_id, st.FindTotalAccruedStagePoints(cl[carID].passport.participant_id), st.FindTotalStageWins(cl[carID].passport.participant_id), recordp.GetLapsLedByCar(carID), m_deity_msg.num_laps - recordp.GetLapsDownByCar(carID), recordp.GetPlaceByCar(carID), dqr.place, recordp.GetBestLapTimeByCar(carID), trc.GetRecentSpeedRating(), 0);
          prrs.Add(prr);
        }
        DORNEMEX.GameState.GSProxy.gameState.GetStandingsResultsHandler().SubmitRaceResults(prrs.ToArray());
      }
      else
      {
        resHandler.NotifyRaceFinished(new DORNEMEX.Game.RaceCarPassportListSupplier(cl), recordp, prInput, recordp.GetDamageReportByPlayer(0));
      }

      DORNEMEXScenario scenarioObj = optHub.GetScenario();
      if (DORNEMEX.Globals.AppManager.AppRunModeIsGameProject())
      {
        // The completed-scenario notification is sent only the first time a scenario's result
        // check passes; later passes still mark it complete but do not notify again.
        if (scenarioObj != null && scenarioObj.CheckResult())
        {
          IScenarioManager scenarioManager = DORNEMEX.GameState.GSProxy.gameState.GetScenarioManager();
          if (!scenarioManager.IsCurrentScenarioComplete())
          {
            resHandler.NotifyCompletedScenario();
          }
          scenarioManager.SetCurrentScenarioCompleted();
        }
      }
    }

    {
      // notify participant anger

      DORNEMEX.GameState.IParticipantAngerCoordinator iac = DORNEMEX.GameState.GSProxy.gameState.GetParticipantAngerCoordinator();
      if (iac != null)
      {
        // Reports the incident type for every car in the list, not only racing cars, keyed by each
        // car's participant id.
        for (int ii = 0; ii < cl.Count(); ++ii)
        {
          PhysType.AIIncidentType at = PhysDLL.AIIsAngryIncidentTriggered(ii);
          iac.NotifyIncidentOccurred(cl[ii].passport.participant_id, at);
        }
      }
    }

    // notify leaderboards
    DORNEMEX.GameState.INetGameModel ngm = DORNEMEX.GameState.GSProxy.gameState.GetNetGameModel();
    {
      if (ngm != null && ngm.Connection() != null)
      {
        DORNEMEX.LeagueType league = optHub.GetLeague();
        TrackId trackId = optHub.GetEventInfo().track.id;

        LeaderboardHelper.DrivingAidsMode drivingAidsMode = VSDrivingAids.AreDrivingAidsExpert(DORNEMEX.GameState.GSProxy.playerState.GetSettingsData()) ? LeaderboardHelper.DrivingAidsMode.Expert : LeaderboardHelper.DrivingAidsMode.Normal;

        float fastestLapTime = recordp.GetBestLapTimeByCar(playerCar);
        // Best lap times above this threshold are sent to the leaderboard as -1 instead of the raw
        // value.
        if (fastestLapTime > 1.7014117e+38f)
        {
          fastestLapTime = -1f;
        }

        int place = recordp.GetPlaceByCar(playerCar);
        // A fastest-lap entry is only allowed when player 0's car finished first (zero-based place
        // 0).
        bool fastestLapAllowed = (place == 0);

        ngm.SubmitLeaderboardData(trackId, league, drivingAidsMode, fastestLapTime, fastestLapAllowed);
      }
    }

    // notify postrace analytics
    if (DORNEMEX.Globals.AppManager.AppRunModeIsGameProject())
    {
      DORNEMEX.GameState.IGameState gsp = DORNEMEX.GameState.GSProxy.gameState;
      WebAPI.PostRaceAnalyticsData prad = new WebAPI.PostRaceAnalyticsData();
      // The user id sent is the hash code of player 0's name, not the name itself.
      prad.user_id = DORNEMEX.GameState.GSProxy.GetPlayerName(0).GetHashCode();
      prad.platform = DORNEMEX.PlatformProxy.platformFeatures.GetPlatformType().platform.ToString();
      prad.gamestate_name = gsp.GetAnalyticsName();
      prad.league = optHub.GetLeague().ToString();
      if (optHub.GetScenario() != null)
      {
        prad.event_name = optHub.GetScenario().m_display.friendlyName;
      }
      else
      {
        prad.event_name = optHub.GetEventInfo().eventName;
      }
      prad.track_name = optHub.GetEventInfo().track.trackName;
      prad.heat_name = heatName;
      prad.is_showcase = optHub.GetIsShowcase();
      GarageSetupManager.EditorInfo editorInfo = DORNEMEXProviderManager.GetGlobal().GetGarageSetupManager().GetCurrentSetupInfo(0);
      prad.setup_name = editorInfo.name;
      prad.car_appearance_id = cl[playerCar].passport.appearance_id.ToString();
      prad.camera_type = m_viewport_mgr.GetUserPreferredCameraType(0).ToString();
      DORNEMEX.GameState.TrackSettings.Data tsd = gsp.GetTrackSettingsData();
      // Track settings take priority; without them, race length, flags and damage come from the
      // cached online lobby info if a network model has one, and the settings block is otherwise
      // left unset.
      if (tsd != null)
      {
        prad.settings = new WebAPI.PostRaceAnalyticsData.Settings();
        prad.settings.race_length = tsd.raceLength.ToString();
        prad.settings.ai_factor = tsd.aiFactor.ToString();
        prad.settings.custom_ai = tsd.custom_ai;
        prad.settings.flags = tsd.flag.ToString();
        prad.settings.damage = tsd.damage.ToString();
      }
      else
      {
        DORNEMEX.GameState.INetLobby lobbyInfo = ngm != null ? ngm.GetCachedGameInfo() : null;
        if (lobbyInfo != null)
        {
          prad.settings = new WebAPI.PostRaceAnalyticsData.Settings();
          prad.settings.race_length = lobbyInfo.raceLength.ToString();
          prad.settings.flags = lobbyInfo.flagSetting.ToString();
          prad.settings.damage = lobbyInfo.damageMode.ToString();
        }
      }
      prad.ai_strength = m_ai_custom_strength;
      PhysType.DetailedQualifyResult dqr;
      PhysDLL.QMGetQualifyResult(out dqr, playerCar);
      prad.start_pos = dqr.place;
      prad.qualify_time = dqr.is_valid ? dqr.lap_time : -1f;
      // Finish position is converted from the zero-based place to one-based for analytics, e.g.
      // place 0 is reported as 1.
      prad.finish_pos = recordp.GetPlaceByCar(playerCar) + 1;
      prad.fastest_lap = recordp.GetBestLapTimeByCar(playerCar);
      prad.total_races = DORNEMEX.GameState.GSProxy.playerState.GetPlayerTotalRacesAcrossLeagues(0);
      DORNEMEX.Input.IPlayerControls ipc = DORNEMEX.InputSys.Global().GetPlayerControls(0);
      if (ipc != null)
      {
        prad.steering_wheel = ipc.HasWheel();
        DORNEMEX.Input.IMGIInputDevice imid = ipc.GetPrimaryDevice();
        if (imid != null)
        {
          prad.controller_name = imid.GetName();
        }
      }
      DORNEMEX.Types.BaseSingleton<NewsfeedManager>.Instance.SubmitPostRaceAnalytics(prad);
    }
  }

  /// <summary>
  /// Feeds the current physics packet to the viewport manager and passes lambdas that raise the
  /// camera and focus events, so those events fire from inside this update.
  /// </summary>
  private void update_viewport_mgr()
  {
    m_viewport_mgr.Update(m_physics_packet, (int vp, CamTypeProperties ct) =>
    {
      this.CameraChangedEvent(vp, ct);
    }, (int vp, int focus_car) =>
    {
      this.FocusCarChangedEvent(vp, focus_car);
    });
  }

  private void set_goal_position(ICareerStatus career_status)
  {
    int goalPos = GetPracticeGoalPosition();
    PhysDLL.QMSetGoalPlace(goalPos);
  }

  /// <summary>
  /// Runs after the last heat, once HMAdvance has moved past it. Only when the heat records
  /// consolidate into overall results does it report a final race for the player and submit
  /// standings entries with elimination stages; otherwise nothing is reported.
  /// </summary>
  private void update_end_of_race_heat_results()
  {
    DORNEMEXOptionsHub optHub = DORNEMEXOptionsHub.GetGlobal();
    CarList cl = CarList.GetGlobal();
    DORNEMEX.Game.RaceResultsHandler resHandler = optHub.GetRaceResultsHandler();
    DORNEMEXTrackRatingController trc = optHub.GetTrackRatingController();
    CRecordProvider recordp = DORNEMEXProviderManager.GetGlobal().GetRecordProvider();

    {
      DORNEMEX.DORNEMEXHeatRecords heatRec = new DORNEMEX.DORNEMEXHeatRecords();
      bool wasResultsConsolidated = heatRec.CollectConsolidatedResults();
      if (wasResultsConsolidated)
      {
        // We submit the race results as a final race even though it wasn't
        // a "real" race because this gives us a chance to update things like
        // the player records.

        int playerCar = GetPlayerCar(0);
        {
          DORNEMEX.Game.PlayerRaceResult.PRInput prInput = new DORNEMEX.Game.PlayerRaceResult.PRInput();
          prInput.car = playerCar;
          prInput.track_rating = trc.GetReturnRating();
          prInput.track_length = optHub.GetEventInfo().track.trackLength;

          // For each stage type the last stage in sequence is the final one; for MAIN, the last is
          // treated as the A main, the one before it the B main and the one before that the C
          // main, checked only when that many MAIN stages exist.
          int finalStageSeq = DORNEMEX.HeatHelper.GetNumberOfStagesByType(PhysType.HMStageType.QUALIFY_DASH);
          int finalStageIdx = DORNEMEX.HeatHelper.FindStageByTypeAndSequence(PhysType.HMStageType.QUALIFY_DASH, finalStageSeq - 1);
          prInput.raced_in_qualify_dash = DORNEMEX.HeatHelper.IsAnyPlayerParticipatingInStage(finalStageIdx);

          finalStageSeq = DORNEMEX.HeatHelper.GetNumberOfStagesByType(PhysType.HMStageType.MAIN);
          finalStageIdx = DORNEMEX.HeatHelper.FindStageByTypeAndSequence(PhysType.HMStageType.MAIN, finalStageSeq - 1);
          prInput.raced_in_a_main = DORNEMEX.HeatHelper.IsAnyPlayerParticipatingInStage(finalStageIdx);
          if (finalStageSeq > 1)
          {
            finalStageIdx = DORNEMEX.HeatHelper.FindStageByTypeAndSequence(PhysType.HMStageType.MAIN, finalStageSeq - 2);
            prInput.raced_in_b_main = DORNEMEX.HeatHelper.IsAnyPlayerParticipatingInStage(finalStageIdx);
            if (finalStageSeq > 2)
            {
              finalStageIdx = DORNEMEX.HeatHelper.FindStageByTypeAndSequence(PhysType.HMStageType.MAIN, finalStageSeq - 3);
              prInput.raced_in_c_main = DORNEMEX.HeatHelper.IsAnyPlayerParticipatingInStage(finalStageIdx);
            }
          }
          resHandler.NotifyRaceFinished(new DORNEMEX.Game.RaceCarPassportListSupplier(cl), heatRec, prInput, recordp.GetDamageReportByPlayer(0));
        }

        DORNEMEX.GameState.IStandingsResultsHandler isrh = DORNEMEX.GameState.GSProxy.gameState.GetStandingsResultsHandler();
        if (isrh != null)
        {
          DORNEMEX.Game.IRaceRecordSupplier irr = heatRec;
          List<DORNEMEX.GameState.ISPParticipantRaceResults> prrs = new List<DORNEMEX.GameState.ISPParticipantRaceResults>();
          for (int ii = 0; ii < cl.GetRacingCarCount(); ++ii)
          {
            int carID = irr.GetCarByPlace(ii);

            // find elimination stage

            int finalStageSeq = DORNEMEX.HeatHelper.GetNumberOfStagesByType(PhysType.HMStageType.MAIN);
            int finalStageIdx = DORNEMEX.HeatHelper.FindStageByTypeAndSequence(PhysType.HMStageType.MAIN, finalStageSeq - 1);
            // 999 stays as the elimination stage when the car is found in none of the checked
            // stages.
            int elimStage = 999;
            // Checks stage indices counting down from the final MAIN index, one per MAIN stage;
            // e.g. 3 MAIN stages with the final at index 10 checks 10, 9, 8, and a car first found
            // at 9 gets elimination stage 1, while a car in the final main gets 0.
            for (int ss = 0; ss < finalStageSeq; ++ss)
            {
              int idx = finalStageIdx - ss;
              if (PhysDLL.HMIsCarParticipatingInStage(idx, carID))
              {
                elimStage = ss;
                break;
              }
            }

            PhysType.DetailedQualifyResult dqr;
            PhysDLL.QMGetQualifyResult(out dqr, carID);
            // Stage points, stage wins and best lap are passed as zero for consolidated heat
            // results, unlike the season path in update_race_results.
            DORNEMEX.GameState.SeasonProgress.SPParticipantRaceResults prr = new DORNEMEX.GameState.SeasonProgress.SPParticipantRaceResults(cl[carID].passport.participant_id, cl[carID].passport.persona_id, 0, 0, irr.GetLapsLedByCar(carID), m_deity_msg.num_laps - irr.GetLapsDownByCar(carID), irr.GetPlaceByCar(carID), dqr.place, 0f, trc.GetRecentSpeedRating(), elimStage);
            prrs.Add(prr);
          }
          isrh.SubmitRaceResults(prrs.ToArray());
        }
      }
    }
  }

  /// <summary>
  /// Returns null when no instance exists or after Destroy, unlike GetGlobal, which asserts.
  /// </summary>
  public static JalvoTixMaster TryGlobal()
  {
    return JalvoTixMaster.g_global;
  }

  public static JalvoTixMaster GetGlobal()
  {
    DORNEMEXDebug.Assert(JalvoTixMaster.g_global != null);
    return JalvoTixMaster.g_global;
  }

  /// <summary>
  /// Must be called before NotifyUpdate or any event-raising method. The order matters: the
  /// viewport manager must exist before GetMaxViewports is used for the packet, the game options
  /// and stage configuration must be set before PhysicsBegin, and cars are created between
  /// PhysicsBegin and PhysicsStart.
  /// </summary>
  public void Startup(string track_name, PhysType.GameOptions go, CRecordProvider recordp, string driving_backwards_rule)
  {
    // notify camera changes
    this.CameraChangedEvent += (int vp, CamTypeProperties ct) => { };

    // notify focus changes
    this.FocusCarChangedEvent += (int vp, int car) => { };

    // caution
    this.CautionSkipped += () => { };

    // abandonment
    this.AbandonModeEvent += () => { };

    // restart
    this.AboutToRestartNewRaceModeEvent += () => { };
    this.RestartNewRaceModeEvent += (PhysType.RaceMode x) => { };

    // state change
    this.FlagStateChangedEvent += (PhysType.RaceFlag x) => { };

    // contest complete
    this.ContestResultsAreReadyEvent += (PhysType.RaceMode x) => { };

    // The game project uses the real season and career state; any other run mode gets the fake
    // versions.
    if (DORNEMEX.Globals.AppManager.AppRunModeIsGameProject())
    {
      m_season_standing_state = new Overlay.DORNEMEXRealSeasonStandingState();
      m_career_status_state = new DORNEMEXRealCareerStatusState();
    }
    else
    {
      m_season_standing_state = new Overlay.DORNEMEXFakeSeasonStandingState();
      m_career_status_state = new DORNEMEXFakeCareerStatusState();
    }

    m_current_flag = PhysType.RaceFlag.RF_INVALID;
    m_did_notify_contest_over = false;
    CarList cl = CarList.GetGlobal();
    m_player_cars = JalvoTixMaster.find_player_cars(cl);

    m_viewport_mgr = new ViewportManager(GetPlayerCount(), IsSpectatorMode(), (viewport) => this.GetDefaultFocusCar(viewport));
    // m_countdown_to_safe_pause tells when it is safe to pause.
    // The reason is waiting until they have valid state.
    m_countdown_to_safe_pause = 1;
    // A scenario overrides the field type and lap count in the options before they reach
    // PhysicsBegin.
    if (DORNEMEXOptionsHub.GetGlobal().GetScenario() != null)
    {
      go.field_type = PhysType.FieldType.FI_SCENARIO;
      go.race_laps = DORNEMEXOptionsHub.GetGlobal().GetScenario().GetLapCount();
    }

    {
      PhysType.StageConfiguration sc = DORNEMEXOptionsHub.GetGlobal().GetStageConfiguration();
      DORNEMEXDebug.Assert(sc.IsValid());
      PhysDLL.StageConfigure(ref sc);
    }


    PhysDLL.PhysicsBegin(go, track_name, driving_backwards_rule, make_random_seed());
    this.m_ai_custom_strength = go.ai_custom_strength;

    if (DORNEMEXOptionsHub.GetGlobal().GetScenario() != null)
    {
      DORNEMEXOptionsHub.GetGlobal().GetScenario().FlushCompleteScenario();
    }

    DORNEMEXCarCreator.CreateCars(cl);
    PhysDLL.PhysicsStart();
    PhysDLL.PhysicsUnpause();
    PhysDLL.PhysicsSetRaceday(true);
    m_unengaged_player_detector = new UnengagedPlayerDetector(this);
    // Every viewport starts on the finish-line camera.
    this.ForceAllCameras(PhysType.CameraTypeEnum.CAMERA_FINISHLINE);
    this.m_enabled = true;
    this.m_record = recordp;
    this.m_physics_packet = JalvoTixMaster.get_physics_packet(GetMaxViewports());
    this.update_viewport_mgr();
    this.m_deity_msg = new PhysType.LDeityMessage();
    this.update_deity_message();
    this.m_stage_status = new PhysType.StageStatus();
    this.update_stage_status();
    // Lap and race-over callbacks are hooked only after the packet, race-control message and stage
    // status hold their first values, since the handlers read that state.
    m_record.NewLapEvent += new CRecordProvider.f_NotifyNewLap(this.notify_new_lap);
    m_record.RaceOverEvent += new CRecordProvider.f_RaceOverEvent(this.notify_race_over);
    if (DORNEMEX.GameState.GSProxy.GetForceAIDriving())
    {
      this.m_force_ai = true;
      PhysDLL.PlayerCarForceAI(this.m_force_ai);
    }
    {
      // override the hatredness
      DORNEMEX.GameState.IParticipantAngerCoordinator iac = DORNEMEX.GameState.GSProxy.gameState.GetParticipantAngerCoordinator();
      for (int ii = 0; ii < cl.Count(); ++ii)
      {
        // A participant starting the race angry is set to target the first player car; every car
        // also gets its draft-buddy settings for its persona.
        if (iac != null && iac.IsParticipantStartingThisRaceMad(cl[ii].passport.participant_id))
        {
          int car0 = m_player_cars[0];
          PhysDLL.AISetHatingCar(ii, car0);
        }
        PhysType.DraftBuddyConfiguration dbc = DORNEMEX.GameState.GSProxy.gameState.GetDraftBuddyConfiguration(cl[ii].passport.persona_id);
        PhysDLL.AIConfigureDraftBuddy(ii, dbc.vs_player_active_t, dbc.vs_player_inactive_t);
      }
    }

    this.m_replay_highlights_controller = new DORNEMEXReplayHighlightsController();
    this.m_player0_clean_driver_detector = new CleanDriverDetector();
    if (GetPlayerCount() > 0)
    {
      m_player0_clean_driver_detector.Init(GetPlayerCar(0));
    }

    VSDrivingAids.ApplyDrivingAids();

    // Leaves the physics goal place at the practice goal position, which
    // GetPracticeQualifyGoalTime also restores after each call.
    set_goal_position(m_career_status_state);
  }

  /// <summary>
  /// Stops and ends the physics run, disables updates and clears the global; the record callbacks
  /// are removed with new delegates, which C# matches by target and method, so the handlers added
  /// in Startup are removed.
  /// </summary>
  public void Destroy()
  {
    PhysDLL.PhysicsStop();
    PhysDLL.PhysicsEnd();
    this.m_enabled = false;

    JalvoTixMaster.g_global = null;
    this.m_record.NewLapEvent -= new CRecordProvider.f_NotifyNewLap(this.notify_new_lap);
    this.m_record.RaceOverEvent -= new CRecordProvider.f_RaceOverEvent(this.notify_race_over);
  }

  /// <summary>
  /// Per-frame driver; does nothing until Startup enables it or after Destroy. The race-control
  /// message is refreshed before the record provider dispatches, so lap and race-over callbacks and
  /// the flag check all see this frame's message.
  /// </summary>
  public void NotifyUpdate()
  {
    if (!this.m_enabled)
    {
      return;
    }

    this.m_physics_packet = JalvoTixMaster.get_physics_packet(GetMaxViewports());
    this.update_deity_message();
    this.m_record.DispatchNotifications();
    this.update_flag_status();
    this.update_stage_status();
    this.update_viewport_mgr();
    m_unengaged_player_detector.Update();
    // Once the physics tick has moved away from the recorded single-step tick, the pause is
    // toggled and the step marker cleared, so only one step runs before pausing again.
    if (m_single_step_tick != 0 && m_single_step_tick != m_physics_packet.gameinfo.tick)
    {
      DORNEMEXPauseController.GetGlobal().TogglePaused();
      m_single_step_tick = 0;
    }
    // If we pause, we wait until it unpauses.

    if (!DORNEMEXPauseController.GetGlobal().IsPaused())
    {
      // Because the countdown starts at 1, pausing becomes allowed after the first update that
      // runs unpaused.
      if (m_countdown_to_safe_pause > 0)
      {
        m_countdown_to_safe_pause--;
      }
    }
  }

  public bool HasPhysicsStarted()
  {
    return m_enabled;
  }

  public PhysType.LPhysicsPacket GetPhysicsPacket()
  {
    return m_physics_packet;
  }

  public void NotifyCautionSkipped()
  {
    this.CautionSkipped();
  }

  public PhysType.StageStatus GetStageStatus()
  {
    return m_stage_status;
  }

  /// <summary>
  /// A car is a player car when it appears in the player car list, i.e. its player index is not -1.
  /// </summary>
  public bool IsPlayerCar(int car_idx)
  {
    return GetPlayerIndex(car_idx) != -1;
  }

  public int GetPlayerIndex(int car_idx)
  {
    for (int ii = 0; ii < m_player_cars.Length; ii++)
    {
      if (m_player_cars[ii] == car_idx)
      {
        return ii;
      }
    }
    return -1;
  }

  /// <summary>
  /// No bounds check: player_idx must be below GetPlayerCount, or the array access throws.
  /// </summary>
  public int GetPlayerCar(int player_idx)
  {
    return m_player_cars[player_idx];
  }

  /// <summary>
  /// Falls back to car 0 for player indices beyond the player count, e.g. player index 1 with one
  /// player returns car 0.
  /// </summary>
  public int GetPlayerCarOrAnyCar(int player_idx)
  {
    if (player_idx >= GetPlayerCount())
    {
      return 0;
    }
    return GetPlayerCar(player_idx);
  }

  public int GetPlayerCount()
  {
    return m_player_cars.Length;
  }

  public bool IsSpectatorMode()
  {
    return (GetPlayerCount() == 0);
  }

  public PhysType.RaceFlag GetRaceFlag()
  {
    return m_current_flag;
  }

  public Overlay.ISeasonStandingState GetSeasonStandingState()
  {
    return m_season_standing_state;
  }

  public ICareerStatus GetCareerStatus()
  {
    return m_career_status_state;
  }

  public DORNEMEXReplayHighlightsController GetReplayHighlightsController()
  {
    return m_replay_highlights_controller;
  }

  public float GetApproxTimeToGreen()
  {
    return m_physics_packet.gameinfo.approximate_time_to_green;
  }

  public bool IsSafeToPause()
  {
    return m_countdown_to_safe_pause == 0;
  }

  /// <summary>
  /// Clamps the physics countdown at zero, so a negative time_to_syf reads as 0.
  /// </summary>
  public float GetYellowFlagAutoSkipTimeRemaining()
  {
    return DORNEMEXMath.Max(0f, m_physics_packet.gameinfo.time_to_syf);
  }

  /// <summary>
  /// Returns true as soon as any player car is flagged for driving backwards; always false before
  /// physics starts.
  /// </summary>
  public bool ShouldPlayerBeDisconnectedForDrivingBackwards()
  {
    if (!HasPhysicsStarted()) return false;
    for (int ii = 0; ii < m_player_cars.Length; ++ii)
    {
      if (DORNEMEXPhysXProvider.GetGlobal().ShouldPlayerDisconnectForDrivingBackwards(m_player_cars[ii]))
      {
        return true;
      }
    }
    return false;
  }

  public bool ShouldPlayerBeDisconnectedForBeingUnengaged()
  {
    if (!HasPhysicsStarted()) return false;
    return !IsSpectatorMode() && m_unengaged_player_detector.ShouldPlayerBeDisconnected();
  }

  public PhysType.LDeityMessage GetDeityMessage()
  {
    return m_deity_msg;
  }

  /// <summary>
  /// A lap count above 1000 is treated as a time-limited contest rather than a real lap count.
  /// </summary>
  public bool IsContestTimeLimited()
  {
    return m_deity_msg.num_laps > 1000;
  }

  public int GetNumLaps()
  {
    return m_deity_msg.num_laps;
  }

  public float GetTimeRemaining()
  {
    return m_deity_msg.time_remaining;
  }

  public float GetHardTimeRemaining()
  {
    return m_deity_msg.hard_time_remaining;
  }

  public bool HasBeatenPracticeGoal()
  {
    return m_practice_goal_beaten;
  }

  public bool HasBeatenQualifyGoal()
  {
    return m_qualify_goal_beaten;
  }

  public void ClearBeatPracticeAndQualifyGoals()
  {
    m_practice_goal_beaten = false;
    m_qualify_goal_beaten = false;
  }

  public void BeatPracticeGoal()
  {
    m_practice_goal_beaten = true;
  }

  public void BeatQualifyGoal()
  {
    m_qualify_goal_beaten = true;
  }

  /// <summary>
  /// Viewports below the player count show their player's car; further viewports show the car with
  /// the same index while it is a racing car, else car 0. E.g. with 2 players and 10 racing cars,
  /// viewport 1 gives player car 1, viewport 3 gives car 3 and viewport 12 gives car 0.
  /// </summary>
  public int GetDefaultFocusCar(int viewport_idx)
  {
    if (viewport_idx < m_player_cars.Length)
    {
      return m_player_cars[viewport_idx];
    }
    else
    {
      int racing_cars = CarList.GetGlobal().GetRacingCarCount();
      if (viewport_idx < racing_cars)
      {
        return viewport_idx;
      }
      else
      {
        return 0;
      }
    }
  }

  /// <summary>
  /// Listeners hear about the restart first; if the current mode was not yet reported as over, it
  /// is then closed as abandoned, and single-stepping is cancelled.
  /// </summary>
  public void NotifyAboutToRestartRaceMode()
  {
    AboutToRestartNewRaceModeEvent();

    if (!m_did_notify_contest_over)
    {
      NotifyContestOver("NotifyAboutToRestartRaceMode", true);
    }

    m_single_step_tick = 0;
  }

  /// <summary>
  /// Marks the contest as over and switches physics to post-race before reading the race mode. The
  /// goal notifications and the results path run only for a non-abandoned contest; an abandoned one
  /// invalidates the current heat stage in a race, discards record results and raises
  /// AbandonModeEvent instead.
  /// </summary>
  public void NotifyContestOver(string whom, bool abandoned)
  {
    m_did_notify_contest_over = true;
    PhysDLL.PhysicsPostRace();

    PhysType.RaceMode cum = PhysDLL.GetRaceMode();

    if (!abandoned)
    {
      DORNEMEXOptionsHub optHub = DORNEMEXOptionsHub.GetGlobal();
      DORNEMEX.Game.RaceResultsHandler resHandler = optHub.GetRaceResultsHandler();
      if (m_practice_goal_beaten)
      {
        resHandler.NotifyCompletedPracticeGoal();
      }
      if (m_qualify_goal_beaten)
      {
        resHandler.NotifyCompletedQualifyGoal();
      }
    }

    // Abandoning qualifying clears the qualify goal so it is not counted if the mode is later
    // completed.
    if (abandoned && cum == PhysType.RaceMode.RM_QUALIFY)
    {
      // you are no longer in goal
      m_qualify_goal_beaten = false;
    }

    if (cum == PhysType.RaceMode.RM_QUALIFY)
    {
      PhysDLL.QMNotifyQualifyStageIsComplete(abandoned);
      // Heats are activated only after a completed, not abandoned, qualifying session and only
      // when heats are enabled.
      if (!abandoned && this.AreHeatsEnabled())
      {
        PhysDLL.HMActivateHeats();
        Overlay.OverlayHelper.SkipPlayerlessHeats();
      }
    }

    if (abandoned)
    {
      // notify all listeners of an abandonment
      if (cum == PhysType.RaceMode.RM_RACE)
      {
        PhysDLL.HMInvalidateCurrentStageResults();
      }
      m_record.AbandonResults();
      this.AbandonModeEvent();
    }
    else
    {
      // notify all listeners that it is done
      if (cum == PhysType.RaceMode.RM_RACE)
      {
        // Race results are consolidated before listeners get ContestResultsAreReadyEvent and
        // before update_race_results reads them.
        m_record.ConsolidateRaceResults();
      }
      this.ContestResultsAreReadyEvent(cum);
      if (cum == PhysType.RaceMode.RM_RACE)
      {
        update_race_results();
      }
    }
  }

  /// <summary>
  /// With heats active, moves past the last heat, skips playerless heats, and then tries to report
  /// consolidated results; nothing happens when heats are inactive.
  /// </summary>
  public void NotifyEventOver()
  {
    if (this.AreHeatsActive())
    {
      PhysDLL.HMAdvance();
      Overlay.OverlayHelper.SkipPlayerlessHeats();
      this.update_end_of_race_heat_results();
    }
  }

  public void NotifyKeyEvent()
  {
    m_viewport_mgr.NotifyKeyEvent(0, GetDefaultFocusCar(0));
  }

  /// <summary>
  /// Resets per-mode state for the new mode: contest-over flag, safe-pause countdown, the stage
  /// result handler's state and player 0's clean-driving rating.
  /// </summary>
  public void NotifyNewRaceMode(PhysType.RaceMode rm_option)
  {
    this.m_did_notify_contest_over = false;
    this.RestartNewRaceModeEvent(rm_option);
    this.m_countdown_to_safe_pause = 1;
    IStageResultHandler st = DORNEMEX.GameState.GSProxy.gameState.GetStageResultHandler();
    if (st != null)
    {
      st.NotifyRestartNewRaceMode(rm_option);
    }
    m_player0_clean_driver_detector.Reset();
  }

  /// <summary>
  /// The stored strength is what update_race_results reports to analytics.
  /// </summary>
  public void ReloadAiSkill(int skill)
  {
    m_ai_custom_strength = skill;
    PhysDLL.PhysTaskReloadAISkill(PhysType.AIStrength.AI_CUSTOM, skill);
  }

  public bool IsFocusCar(int car_idx)
  {
    return m_viewport_mgr.IsFocusCar(car_idx);
  }

  public int GetFocusCar(int viewport)
  {
    return m_viewport_mgr.GetFocusCar(viewport);
  }

  public void AdvanceFocusCar(int viewport, int delta)
  {
    m_viewport_mgr.AdvanceFocusCar(viewport, delta);
  }

  public CamTypeProperties GetCameraProperties(int viewport)
  {
    return m_viewport_mgr.GetCameraProperties(viewport);
  }

  public int GetMaxViewports()
  {
    return m_viewport_mgr.GetMaxViewports();
  }

  public PhysType.LCarStats GetFocusCarStats(int viewport)
  {
    return m_viewport_mgr.GetFocusCarStats(viewport);
  }

  public bool CanCycleView()
  {
    return m_viewport_mgr.CanCycleView();
  }

  /// <summary>
  /// Cycling a view is the same as advancing its camera type by one step.
  /// </summary>
  public void NotifyCycleView(int viewport)
  {
    this.AdvanceCameraType(viewport, +1);
  }

  public void AdvanceCameraType(int viewport, int delta)
  {
    m_viewport_mgr.AdvanceCameraType(viewport, delta);
  }

  public void SetFocusCar(int viewport, int car_idx)
  {
    m_viewport_mgr.SetFocusCar(viewport, car_idx);
  }

  public void UnforceCamera(int viewport, UnforceType t)
  {
    m_viewport_mgr.UnforceCamera(viewport, t);
  }

  public void ForceCamera(int viewport, PhysType.CameraTypeEnum c)
  {
    m_viewport_mgr.ForceCamera(viewport, c);
  }

  public void UnforceAllCameras(UnforceType t)
  {
    m_viewport_mgr.UnforceAllCameras(t);
  }

  public void ForceAllCameras(PhysType.CameraTypeEnum c)
  {
    m_viewport_mgr.ForceAllCameras(c);
  }

  public int GetCurrentViewportCount()
  {
    return m_viewport_mgr.GetCurrentViewportCount();
  }

  public bool AreHeatsEnabled()
  {
    return PhysDLL.HMHeatsAreEnabled();
  }

  public bool AreHeatsActive()
  {
    return PhysDLL.HMHeatsAreActive();
  }

  /// <summary>
  /// Heats remain while the pending stage index is below the stage count; e.g. pending 3 of 4
  /// stages returns true, pending 4 returns false. Inactive heats return false.
  /// </summary>
  public bool AreAnyHeatsRemaining()
  {
    if (PhysDLL.HMHeatsAreActive())
    {
      int currentStage = PhysDLL.HMGetPendingStageIdx();
      int stageCount = PhysDLL.HMGetStageCount();
      return (currentStage < stageCount);
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// Career progress supplies a single goal position used for both practice and qualifying; without
  /// it the caller's default applies.
  /// </summary>
  private int get_goal_position(int def_val)
  {
    if (m_career_status_state.HasCareerProgress())
    {
      return m_career_status_state.GetPracticeQualifyGoalPos();
    }
    else
    {
      return def_val;
    }
  }

  /// <summary>
  /// The default practice goal is position 4 and the default qualify goal is position 0, both
  /// passed to the physics goal place.
  /// </summary>
  public int GetPracticeGoalPosition()
  {
    return get_goal_position(4);
  }

  public int GetQualifyGoalPosition()
  {
    return get_goal_position(0);
  }

  /// <summary>
  /// In qualifying, the goal place is temporarily switched to the qualify goal so the goal time
  /// matches it, then set back to the practice goal; outside qualifying the time is read for
  /// whatever goal place is already set.
  /// </summary>
  public float GetPracticeQualifyGoalTime()
  {
    PhysType.RaceMode cur = PhysDLL.GetRaceMode();
    bool is_qual = (cur == PhysType.RaceMode.RM_QUALIFY);
    if (is_qual)
    {
      PhysDLL.QMSetGoalPlace(this.GetQualifyGoalPosition());
    }
    float ret = PhysDLL.QMGetGoalTime();
    if (is_qual)
    {
      PhysDLL.QMSetGoalPlace(this.GetPracticeGoalPosition());
    }
    return ret;
  }
}
