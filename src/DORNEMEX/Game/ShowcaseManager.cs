/*
 * Builds, per league, a list of showcase displays by joining each showcase's data with that
 * league's season events and with sponsor details and logos from SponsorManager. It then derives
 * one intro showcase per league that merges the current-series sponsors of all that league's
 * showcases. All of this happens once in the constructor, and the public lookups only read the
 * stored results. The Eval methods find a sponsor in a showcase, or in the intro showcase, and
 * test the player's latest race result against that sponsor's heat or finishing-place requirement.
 * The static Get...Requirement methods map a rank of 3, 4 or 5 to a finishing place and a heat
 * requirement.
 */
using System;
using System.Collections.Generic;
using DORNEMEX.GameState;

namespace DORNEMEX.Game {
  public class ShowcaseManager {
    /// <summary>
    /// One list of displays per league, in the same order as the showcase info list it was built
    /// from.
    /// </summary>
    private LeagueBundle<List<ShowcaseDisplay>> m_showcases;
    /// <summary>
    /// One merged intro showcase per league, or null for a league that has no showcases.
    /// </summary>
    private LeagueBundle<ShowcaseDisplay> m_intro_showcases;

    // Next series position requirements
    private const int NEXT_SERIES_RANK_3_REQ = 9;
    private const int NEXT_SERIES_RANK_4_REQ = 4;
    private const int NEXT_SERIES_RANK_5_REQ = 0;
    private const int RANK_3 = 3;
    private const int RANK_4 = 4;
    private const int RANK_5 = 5;

    // Since ALL showcases are pretty much the same for the intro showcase, we can take whatever one we want.
    private const int CUP_INTRO_SHOWCASE_IDX     = 4;
    /// <summary>
    /// These indexes only choose which showcase supplies the intro's id and event.
    /// make_intro_showcase clamps each one to the list's last index, so CUP's 4 with three
    /// showcases picks index 2.
    /// </summary>
    private const int XFINITY_INTRO_SHOWCASE_IDX = 1;
    private const int TRUCK_INTRO_SHOWCASE_IDX   = 1;

    /// <summary>
    /// Needs SponsorManager.HookUpSponsorLogos to have finished first, because get_sponsor reads
    /// logos from a dictionary that method creates. The full lists are stored in m_showcases before
    /// the intro showcases are made, because make_intro_showcase reads them.
    /// </summary>
    public ShowcaseManager(LeagueBundle<IShowcaseInfoList> showcase_info_lists, SponsorManager sponsor_manager, LeagueBundle<CareerSeriesManager> career_series_managers) {
      //initialize showcases
      LeagueBundle<List<ShowcaseDisplay>> showcases = new LeagueBundle<List<ShowcaseDisplay>>();

      var info = career_series_managers.cup.GetSeasonProgress().GetSeasonInfo();
      showcases.cup = create_showcase_display_list(LeagueType.CUP, showcase_info_lists.cup, sponsor_manager, info.seasonEventList);

      info = career_series_managers.xfinity.GetSeasonProgress().GetSeasonInfo();
      showcases.xfinity = create_showcase_display_list(LeagueType.XFINITY, showcase_info_lists.xfinity, sponsor_manager, info.seasonEventList);

      info = career_series_managers.truck.GetSeasonProgress().GetSeasonInfo();
      showcases.truck = create_showcase_display_list(LeagueType.TRUCK, showcase_info_lists.truck, sponsor_manager, info.seasonEventList);

      m_showcases = showcases;

      m_intro_showcases = new LeagueBundle<ShowcaseDisplay>();
      m_intro_showcases.cup     = make_intro_showcase(m_showcases.cup, CUP_INTRO_SHOWCASE_IDX);
      m_intro_showcases.xfinity = make_intro_showcase(m_showcases.xfinity, XFINITY_INTRO_SHOWCASE_IDX);
      m_intro_showcases.truck   = make_intro_showcase(m_showcases.truck, TRUCK_INTRO_SHOWCASE_IDX);
    }

    private List<ShowcaseDisplay> create_showcase_display_list(LeagueType league, IShowcaseInfoList showcase_info_list, SponsorManager sponsor_manager, List<SeasonEvent> season_event_list) {
      List<ShowcaseDisplay> showcases = new List<ShowcaseDisplay>();

      // Each showcase info entry yields exactly one display, even when its event is not found.
      for (int displayIdx = 0; displayIdx < showcase_info_list.Count; displayIdx++) {

        ShowcaseDisplay currShowcase = new ShowcaseDisplay();
        IShowcaseInfo showcaseInfo = showcase_info_list[displayIdx];

        currShowcase.id = showcaseInfo.id;

        // linking to the SeasonEvent
        SeasonEvent showcaseSeasonEvent = season_event_list.Find(e => e.eventInfo.id == showcaseInfo.eventId);
        // When no season event has the showcase's eventId, showcaseEvent keeps the new display's
        // default, a slow assert reports it, and the display is still added.
        if (showcaseSeasonEvent != null) {
          currShowcase.showcaseEvent = showcaseSeasonEvent.eventInfo;
        } else {
          Log.AssertSlow(false, "ShowcaseManager Failed to find SeasonEvent...");
        }

        // CURRENT series sponsors
        currShowcase.currentSeriesSponsors = new List<SponsorDisplay>();
        for (int sponsorIdx = 0; sponsorIdx < showcaseInfo.currentSeriesSponsorIds.Count; sponsorIdx++) {
          SponsorId sponsor_id = showcaseInfo.currentSeriesSponsorIds[sponsorIdx];
          currShowcase.currentSeriesSponsors.Add(get_sponsor(sponsor_manager, league, sponsor_id));
        }

        // NEXT series sponsors
        currShowcase.nextSeriesSponsors = new List<SponsorDisplay>();
        for (int sponsorIdx = 0; sponsorIdx < showcaseInfo.nextSeriesSponsorIds.Count; sponsorIdx++) {
          SponsorId sponsor_id = showcaseInfo.nextSeriesSponsorIds[sponsorIdx];
          // Next-series sponsors are resolved against the next harder league's sponsor list, while
          // the logo is looked up by sponsor id alone.
          currShowcase.nextSeriesSponsors.Add(get_sponsor(sponsor_manager, LeagueManager.NextHarderLeague(league), sponsor_id));
        }

        showcases.Add(currShowcase);
      }

      return showcases;
    }

    /// <summary>
    /// Pairs the league-specific sponsor info with the logo keyed only by id; both lookups go
    /// through SponsorManager.
    /// </summary>
    private SponsorDisplay get_sponsor(SponsorManager sponsor_manager, LeagueType league, SponsorId sponsor_id) {
      ISponsorInfo sponsor_info = sponsor_manager.GetSponsor(league, sponsor_id);
      UnityEngine.Sprite logo = sponsor_manager.GetLogo(sponsor_id);
      return new SponsorDisplay(sponsor_info, logo);
    }

    /// <summary>
    /// When is_intro is true, showcase_id is ignored and the league's intro showcase is searched
    /// instead. Returns null when the showcase, the requested sponsor list or the sponsor is
    /// missing. make_intro_showcase does not fill nextSeriesSponsors on the intro showcase.
    /// </summary>
    private SponsorDisplay find_sponsor_in_showcases(LeagueType league, ShowcaseId showcase_id, SponsorId sponsor_id, bool is_current_series_sponsor, bool is_intro) {
      List<ShowcaseDisplay> showcases = m_showcases.GetByLeague(league);
      ShowcaseDisplay showcase = is_intro ? m_intro_showcases.GetByLeague(league) : showcases.Find(s => s.id == showcase_id);

      if (is_current_series_sponsor && showcase != null && showcase.currentSeriesSponsors != null) {
        return showcase.currentSeriesSponsors.Find(s => s.id == sponsor_id);      
      } else if (!is_current_series_sponsor && showcase != null && showcase.nextSeriesSponsors != null) {
        return showcase.nextSeriesSponsors.Find(s => s.id == sponsor_id);
      }

      return null;
    }

    /// <summary>
    /// Returns null for a null or empty list, which leaves that league's intro showcase null.
    /// </summary>
    private ShowcaseDisplay make_intro_showcase(List<ShowcaseDisplay> showcases, int intro_showcase_idx) {
      if (showcases == null || showcases.Count <= 0) {
        return null;
      }

      // Clamps to the last valid index: with index 4 and three showcases, safeIdx is 2.
      int safeIdx = DORNEMEXMath.iMin(intro_showcase_idx, showcases.Count - 1);
      ShowcaseDisplay main_showcase = showcases[safeIdx];
      ShowcaseDisplay intro_showcase = new ShowcaseDisplay();
      intro_showcase.id = main_showcase.id;
      intro_showcase.showcaseEvent = main_showcase.showcaseEvent;

      //Gather up all the sponsors
      intro_showcase.currentSeriesSponsors = new List<SponsorDisplay>();

      // Walks the showcases in list order and keeps the first display seen for each sponsor id. A
      // sponsor shared by several showcases therefore appears once, at the position of its first
      // appearance. The duplicate test is a linear scan of what has been gathered so far.
      for (int i = 0; i < showcases.Count; i++) {
        ShowcaseDisplay showcase = showcases[i];
        for (int s = 0; s < showcase.currentSeriesSponsors.Count; s++) {
          SponsorDisplay current_display = showcase.currentSeriesSponsors[s];
          bool dupe = false;
          for (int cs = 0; cs < intro_showcase.currentSeriesSponsors.Count; cs++) {
            if (intro_showcase.currentSeriesSponsors[cs].id == current_display.id) {
              dupe = true;
              break;
            }
          }
          if (!dupe) {
            intro_showcase.currentSeriesSponsors.Add(current_display);
          }
        }
      }

      return intro_showcase;
    }

    /// <summary>
    /// Any rank other than 3, 4 or 5 asserts and falls back to the rank 3 value of 9.
    /// </summary>
    public static int GetPositionRequirement(int rank) {
      switch (rank) {
        case RANK_3:  return NEXT_SERIES_RANK_3_REQ;
        case RANK_4:  return NEXT_SERIES_RANK_4_REQ;
        case RANK_5:  return NEXT_SERIES_RANK_5_REQ;
      }

      Log.AssertSlow(false, "ShowcaseManager could not find matching rank for a showcase...");
      return NEXT_SERIES_RANK_3_REQ;
    }

    /// <summary>
    /// Any unknown rank asserts and falls back to RACED_IN_B_MAIN.
    /// </summary>
    public static ShowcaseHeatRequirement GetHeatRequirement(int rank) {
      switch (rank) {
        case RANK_3:  return ShowcaseHeatRequirement.RACED_IN_SHOWCASE;
        case RANK_4:  return ShowcaseHeatRequirement.RACED_IN_B_MAIN;
        case RANK_5:  return ShowcaseHeatRequirement.RACED_IN_A_MAIN;
      }

      Log.AssertSlow(false, "ShowcaseManager could not find matching rank for a showcase...");
      return ShowcaseHeatRequirement.RACED_IN_B_MAIN;
    }

    /// <summary>
    /// Heat requirements count upward. A C main requirement is also met by racing in the B or A
    /// main, and a B main requirement by the A main. The A main and the qualify dash need that
    /// exact heat, and RACED_IN_SHOWCASE is met by any result. A sponsor that is not found, or a
    /// requirement value with no case, gives false.
    /// </summary>
    public bool EvalCurrentSeriesSponsorReqs(LeagueType league, ShowcaseId showcase_id, SponsorId sponsor_id, RaceResultsHandler race_results_handler, bool is_intro) {
      SponsorDisplay currentSponsorDisplay = find_sponsor_in_showcases(league, showcase_id, sponsor_id, true, is_intro);

      if (currentSponsorDisplay != null) {
        switch (currentSponsorDisplay.showcaseCurrentSeriesHeatRequirement) {
          case ShowcaseHeatRequirement.RACED_IN_SHOWCASE:    return true;
          case ShowcaseHeatRequirement.RACED_IN_C_MAIN:      return (race_results_handler.GetPlayerResult().RacedInCMain || race_results_handler.GetPlayerResult().RacedInBMain || race_results_handler.GetPlayerResult().RacedInAMain);
          case ShowcaseHeatRequirement.RACED_IN_B_MAIN:      return (race_results_handler.GetPlayerResult().RacedInBMain || race_results_handler.GetPlayerResult().RacedInAMain);
          case ShowcaseHeatRequirement.RACED_IN_A_MAIN:      return race_results_handler.GetPlayerResult().RacedInAMain;
          case ShowcaseHeatRequirement.RACED_IN_QUALIFY_DASH:return race_results_handler.GetPlayerResult().RacedInQualifyDash;
        }
      }

      return false;
    }

    /// <summary>
    /// Passes when the player's recent finishing place is at or below the sponsor's position
    /// requirement, so a requirement of 4 accepts place 3 and rejects place 5. A sponsor that is
    /// not found gives false.
    /// </summary>
    public bool EvalNextSeriesSponsorReqs(LeagueType league, ShowcaseId showcase_id, SponsorId sponsor_id, RaceResultsHandler race_results_handler, bool is_intro) {
      SponsorDisplay nextSponsorDisplay = find_sponsor_in_showcases(league, showcase_id, sponsor_id, false, is_intro);

      if (nextSponsorDisplay != null) {
        return (race_results_handler.GetPlayerResult().RecentFinishPlace <= nextSponsorDisplay.showcaseNextSeriesPosRequirement);
      }

      return false;
    }

    public List<ShowcaseDisplay> GetAllShowcases(LeagueType league) {
      return m_showcases.GetByLeague(league);
    }

    public ShowcaseDisplay GetShowcaseById(LeagueType league, ShowcaseId showcase_id) {
      // Find returns null when no display has this id.
      return m_showcases.GetByLeague(league).Find(s => s.id == showcase_id);
    }

    public ShowcaseDisplay GetShowcaseByEventId(LeagueType league, EventId event_id) {
      // Returns null when no display's event has this id.
      return m_showcases.GetByLeague(league).Find(s => s.showcaseEvent.id == event_id);
    }

    /// <summary>
    /// Null for a league that has no showcases.
    /// </summary>
    public ShowcaseDisplay GetIntroShowcase(LeagueType league) {
      return m_intro_showcases.GetByLeague(league);
    }
  } // End Class
} // End Namespace
