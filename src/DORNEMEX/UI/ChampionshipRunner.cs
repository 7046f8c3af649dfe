/*
 * Runs championship mode as a coroutine state machine over STATE. It starts at championship
 * selection, loops until EXIT, and then clears the current championship. Selection either
 * continues a season slot, which sets the league, activates it if needed, makes it current and
 * applies the car appearance, or creates one through driver selection and start_season followed by
 * a save. The HOME tab root leads to races, options or back to selection. After each race the
 * event index before and after is compared to decide whether the season advanced. If it did,
 * standings are committed, a milestone movie may play, the game saves and the schedule update is
 * shown.
 */
using DORNEMEX.AudioSystem;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens;
using DORNEMEX.UI.Screens.Championship_MachChampionshipSelection;
using DORNEMEX.UI.Screens.Championship_SeasonScheduleUpdate;
using DORNEMEX.UI.Screens.Championship_TabRoot;
using DORNEMEX.UI.Screens.Common_MachDriverSelection;
using DORNEMEX.UI.Screens.Common_SeasonStandings;
using DORNEMEX.UI.Screens.Options_MachAdjustSettings;
using DORNEMEX.UI.Screens.Options_TabRoot;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.Utility.MemCard;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DORNEMEX.UI
{
    /// <summary>
    /// Mode runner whose selection lives in fields. The helper coroutines such as start_season and
    /// set_season read the same slot and season id that Run stored.
    /// </summary>
    public class ChampionshipRunner : AModeRunner
    {
        /// <summary>
        /// States of the Run loop. A case that leaves m_state unchanged repeats on the next pass,
        /// as after the store in DRIVER_SELECT.
        /// </summary>
        private enum STATE
        {
            HOME,
            RACE,
            CHAMPIONSHIP_PROGRESSION,
            DRIVER_SELECT,
            CHAMPIONSHIP_SELECT,
            VIEW_STANDINGS,
            OPTIONS,
            EXIT
        }

        /// <summary>
        /// Results of the latest race, used after it for standings, race data and awards, and
        /// passed to the schedule update screen. They are cleared on entering HOME and after a race
        /// that did not advance the season.
        /// </summary>
        RaceResultsHandler m_race_return = null;
        /// <summary>
        /// Season chosen on the selection screen. It is passed back to that screen as the prior
        /// choice and used to look up the league. It is reset to null when HOME returns to
        /// selection.
        /// </summary>
        SeasonId       m_selected_season_id = null;
        /// <summary>
        /// Race index passed to the standings screen.
        /// </summary>
        int                              m_home_selected_race_idx = 0;
        /// <summary>
        /// Save slot of the chosen season, -1 until selection sets it. Used to begin, activate and
        /// make current the championship.
        /// </summary>
        int m_selected_season_slot_idx = -1;

        /// <summary>
        /// Current loop state. It is a field so that HandleScreen can set it.
        /// </summary>
        STATE m_state = STATE.CHAMPIONSHIP_SELECT;

        public ChampionshipRunner() { }

        /// <summary>
        /// Sets the game mode and notifies the championship before the loop. The current
        /// championship is cleared once the loop reaches EXIT.
        /// </summary>
        public override IEnumerator Run()
        {
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CHAMPIONSHIP);
            GSProxy.gameState.GetChampionship().NotifyEnteringChampionshipMode();

            m_state = STATE.CHAMPIONSHIP_SELECT;

            while (m_state != STATE.EXIT)
            {
                switch (m_state)
                {
                    case STATE.CHAMPIONSHIP_SELECT:
                    {
                        Championship_MachChampionshipSelectionHandler selectionHandler =
                            new Championship_MachChampionshipSelectionHandler(m_selected_season_id);
                        yield return MachUIWindowManager.DoScreen(selectionHandler);

                        Championship_MachChampionshipSelectionReturn retval
                            = selectionHandler.GetReturnValue();

                        // Slot and season id are stored before the helper coroutines run, because
                        // they read these fields. CONTINUE loads the existing season and goes
                        // HOME. CREATE only sets the league and goes to driver selection, where
                        // the season is begun. EXIT ends the mode.
                        switch (retval.nextScreen)
                        {
                            case Championship_MachChampionshipSelectionReturn.NEXT_SCREEN.CONTINUE:
                                m_state                = STATE.HOME;
                                m_selected_season_slot_idx   = retval.selection;
                                m_selected_season_id = retval.selectedSeasonId;
                                yield return continue_season();
                                break;

                            case Championship_MachChampionshipSelectionReturn.NEXT_SCREEN.CREATE:
                                m_selected_season_slot_idx      = retval.selection;
                                m_selected_season_id = retval.selectedSeasonId;
                                m_state                = STATE.DRIVER_SELECT;
                                yield return set_league();
                                break;

                            case Championship_MachChampionshipSelectionReturn.NEXT_SCREEN.EXIT:
                                m_state = STATE.EXIT;
                                break;
                        }
                        break;
                    }

                    case STATE.DRIVER_SELECT:
                    {
                        // DLC content is refreshed and the garage camera switched to driver
                        // selection before the screen opens.
                        yield return DLCManager.UpdateDLC();

                        yield return UICar.GetGarageScriptCoordinator().SetMode(UICarCameraMode.DRIVERSELECT);

                        Common_MachDriverSelectionHandler handler = new Common_MachDriverSelectionHandler(0, HandlerAction.HA_PRESENT);
                        yield return MachUIWindowManager.DoScreen(handler);

                        Common_MachDriverSelectionReturn.ReturnValue r = handler.GetReturnValue().selection;

                        // STORE leaves m_state at DRIVER_SELECT, so the screen reopens after the
                        // store. FORWARD begins the season, saves and goes HOME. Any other value
                        // leaves the garage mode and returns to selection.
                        if (r == Common_MachDriverSelectionReturn.ReturnValue.STORE)
                        {
                            yield return StoreRunner.RunStore();
                        }
                        else if (r == Common_MachDriverSelectionReturn.ReturnValue.FORWARD)
                        {
                            yield return start_season();

                            ISeasonProgress sp = GSProxy.gameState.GetSeasonProgress();

                            yield return MemCardSystem.Save();

                            m_state = STATE.HOME;
                        }
                        else
                        {
                            yield return UICar.GetGarageScriptCoordinator().LeaveMode();
                            m_state = STATE.CHAMPIONSHIP_SELECT;
                        }

                        break;
                    }

                    case STATE.HOME:
                    {
                        yield return UICar.GetGarageScriptCoordinator().SetMode(UICarCameraMode.CHAMPIONSHIP);
                        var tabRootHandler = new Championship_TabRootHandler(m_selected_season_id);
                        yield return MachUIWindowManager.DoScreen(tabRootHandler);

                        Championship_TabRootReturn retval
                            = tabRootHandler.GetReturnValue();

                        // Previous race results are dropped each time HOME is shown.
                        m_race_return = null;

                        switch (retval.selection)
                        {
                            // COMPETITION and RACE both leave the garage mode and go to RACE.
                            // COMPETITION also enables competition mode, which the race step
                            // clears afterwards.
                            case Championship_TabRootReturn.ReturnValue.COMPETITION:
                                CompetitionMode.EnableCompetitionMode();
                                yield return UICar.GetGarageScriptCoordinator().LeaveMode();
                                m_state = STATE.RACE;
                                break;

                            case Championship_TabRootReturn.ReturnValue.RACE:
                                yield return UICar.GetGarageScriptCoordinator().LeaveMode();
                                m_state = STATE.RACE;
                                break;

                            // NONE and END_SEASON drop the selected season and notify the
                            // championship again, as Run does at its start, before returning to
                            // selection.
                            case Championship_TabRootReturn.ReturnValue.NONE:
                            case Championship_TabRootReturn.ReturnValue.END_SEASON:
                                yield return UICar.GetGarageScriptCoordinator().LeaveMode();
                                m_selected_season_id = null;

                                m_state = STATE.CHAMPIONSHIP_SELECT;

                                GSProxy.gameState.GetChampionship().NotifyEnteringChampionshipMode();
                                break;

                            // OPTIONS does not leave the garage mode before the options screen
                            // opens.
                            case Championship_TabRootReturn.ReturnValue.OPTIONS:
                                m_state = STATE.OPTIONS;
                                break;
                        }

                        break;
                    }

                    case STATE.VIEW_STANDINGS:
                    {
                        // Workaround for fact that we don't have seasonprogress yet.
                        ISeasonInfo season_info = SeasonProgressUtil.GetSeasonInfoBeforeSeasonProgressCreation(m_selected_season_id);

                        // Shows standings for the season's league at m_home_selected_race_idx,
                        // then HOME resumes.
                        Common_SeasonStandingsHandler standingsChaseHandler
                            = new Common_SeasonStandingsHandler(season_info.leagueType, false, m_home_selected_race_idx);

                        yield return MachUIWindowManager.DoScreen(standingsChaseHandler);

                        m_state = STATE.HOME;

                        break;
                    }

                    case STATE.RACE:
                    {
                        ISeasonProgress seasonProgress = GSProxy.gameState.GetSeasonProgress();

                        // The valid event index is taken before the race so it can be compared
                        // with the index after it.
                        int tempSeasonIndex = SeasonProgressUtil.GetValidCurrentEventIndex();

                        SimpleUIRaceEntryHandler race_handler = new SimpleUIRaceEntryHandler();

                        // The race uses the event at the current index of the season's event list.
                        IEventInfo nextEvent = seasonProgress.GetSeasonInfo().seasonEventList[seasonProgress.GetCurrentEventIdx()].eventInfo;
                        yield return UIRaceEntryPoint.DoRace(race_handler, nextEvent);
                        m_race_return = race_handler.results;

                        // The race advanced the season if the index changed, or if the season is
                        // now finished; only then are results committed. For example, finishing
                        // event 3 moves the index to 4 and commits. A race that leaves it at 3
                        // with the season unfinished commits nothing.
                        int current_evt_idx = SeasonProgressUtil.GetValidCurrentEventIndex();
                        if (tempSeasonIndex != current_evt_idx ||
                            (tempSeasonIndex == current_evt_idx && GSProxy.gameState.GetSeasonProgress().IsSeasonFinished()))
                        {
                            IStandingsResultsHandler  standingsResultsHandler  = GSProxy.gameState.GetStandingsResultsHandler();

                            standingsResultsHandler.CommitRaceResults(m_race_return);
                        }

                        // A similar test is computed again, but an unchanged index now also has to
                        // be the last event in the list. It decides the post-event movies and,
                        // below, the next state.
                        bool previous_event_is_current_event = tempSeasonIndex == SeasonProgressUtil.GetValidCurrentEventIndex();
                        bool previous_event_was_last_event = tempSeasonIndex == seasonProgress.GetSeasonInfo().seasonEventList.Count - 1;

                        if (!previous_event_is_current_event ||
                            (previous_event_was_last_event && seasonProgress.IsSeasonFinished()))
                        {
                            yield return show_post_event_videos();
                        }

                        // These updates run after every race, whether or not results were
                        // committed: header, race data, the track win cache and awards.
                        // Competition mode is cleared as well.
                        GSProxy.gameState.GetChampionship().UpdateHeader();

                        GSProxy.UpdateRaceCompleteData(m_race_return);
                        GSProxy.ClearCacheWinsAtCurrentTrack();      // Used to update personas at wins locations in real time
                        AwardManager.CheckForGenericAwards(m_race_return.GetPlayerResult());
                        CompetitionMode.ClearCompetitionMode();

                        // An advancing race keeps its results, saves and goes to the schedule
                        // update. Otherwise the results are dropped and HOME resumes.
                        if (!previous_event_is_current_event ||
                            (previous_event_was_last_event && seasonProgress.IsSeasonFinished()))
                        {
                            m_state = STATE.CHAMPIONSHIP_PROGRESSION;

                            ISeasonProgress sp = GSProxy.gameState.GetSeasonProgress();

                            yield return MemCardSystem.Save();
                        }
                        else
                        {
                            m_race_return = null;

                            m_state = STATE.HOME;
                        }

                        break;
                    }

                    case STATE.CHAMPIONSHIP_PROGRESSION:
                    {
                        yield return UICar.GetGarageScriptCoordinator().SetMode(UICarCameraMode.CHAMPIONSHIP);
                        // The schedule update screen receives the kept results, then HOME resumes.
                        yield return MachUIWindowManager.DoScreen(new Championship_SeasonScheduleUpdateHandler(m_race_return));
                        m_state = STATE.HOME;
                        break;
                    }
                    case STATE.OPTIONS:
                    {
                        // The options screen is told its source is the championship, then HOME
                        // resumes.
                        Options_TabRootHandler optionsHandler = new Options_TabRootHandler(ScreenSource.CHAMPIONSHIP);

                        yield return MachUIWindowManager.DoScreen(optionsHandler);
                        m_state = STATE.HOME;

                        break;
                    }
                }
            }

            GSProxy.gameState.GetChampionship().ClearCurrentChampionship();

            yield return null;
        }

        /// <summary>
        /// Starts the selected season
        /// </summary>
        IEnumerator start_season()
        {
            // Begins the championship in the selected slot and season with the first selected
            // driver's base persona and appearance. set_season then makes it current.
            ISelectedDriverInfo di = GSProxy.gameState.GetSelectedDrivers()[0];
            yield return GSProxy.gameState.GetChampionship().BeginChampionship(m_selected_season_slot_idx, 
                m_selected_season_id, di.base_persona_id, di.appearance_id );
            yield return set_season();
        }

        IEnumerator continue_season()
        {
            // The league is set first. A slot whose championship needs activation is activated and
            // awaited through the coroutine wrapper before set_season runs.
            yield return set_league();

            IChampionship cs = GSProxy.gameState.GetChampionship();

            if (cs.ChampionshipNeedsActivation(m_selected_season_slot_idx))
            {
                var crt = DORNEMEXCoroutine<bool>.Start("ActivateChampionship", cs.ActivateChampionship(m_selected_season_slot_idx));
                yield return crt.theCoroutine;
            }

            yield return set_season();
        }

        IEnumerator set_league()
        {
            // Season info is read through the call made for use before season progress exists,
            // since CREATE calls this before the season begins.
            ISeasonInfo season_info = SeasonProgressUtil.GetSeasonInfoBeforeSeasonProgressCreation(m_selected_season_id);
            yield return UIUtility.UI_SetCurrentLeague(season_info.leagueType);
        }

        IEnumerator set_season()
        {
            // Makes the slot's championship current, then set_persona applies the car appearance
            // stored in its season progress.
            yield return GSProxy.gameState.GetChampionship().SetCurrentChampionship(m_selected_season_slot_idx);
            yield return set_persona();
        }

        IEnumerator set_persona()
        {
            yield return UICar.SetCarAppearance(
                GSProxy.gameState.GetSeasonProgress().GetPlayerCarAppearanceId());
        }

        void create_fake_race_return()
        {
            // Builds results for the previous event without running a race. A negative previous
            // index falls back to event 0, so -1 gives the first event. The track record for the
            // current league and that track seeds a new RaceResultsHandler, and the PreRace_Fade
            // fader is popped.
            int tempSeasonIndex = SeasonProgressUtil.GetValidPreviousEventIndex();
            ISeasonInfo info = GSProxy.gameState.GetSeasonProgress().GetSeasonInfo();
            IEventInfo event_info = info.seasonEventList[(tempSeasonIndex < 0) ? 0 : tempSeasonIndex].eventInfo;

            TrackId trackId = event_info.track.id;

            LeagueType currentLeagueType = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;

            TrackRecord trackRecord = GSProxy.playerState.GetTrackRecord(currentLeagueType, trackId, 0);

            m_race_return = new RaceResultsHandler(trackId, event_info.id, trackRecord);

            MUI_ScreenFader fader = UI_Attach.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();
            fader.PopFader("PreRace_Fade");
        }

        IEnumerator show_post_event_videos()
        {
            // Plays at most one movie, tested in order. First comes a just-won championship for
            // each of the four leagues, counted only when that league is valid. Then come reaching
            // the championship race, the playoffs, and the brackets of 12, 8 and 6. The DIRT
            // league has its own movie for the championship race and playoff cases. If none hold,
            // nothing plays.
            ISeasonProgressPlayerViewModel player_vm = GSProxy.gameState.GetSeasonProgressPlayerViewModel();
            LeagueType league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;

            if (LeagueManager.IsValidLeague(LeagueType.CUP) && player_vm.JustWonChampionship(LeagueType.CUP))
            {
                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie("Season/Season_SizzlerVideo_S1ChampionCongrats", MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
            else if (LeagueManager.IsValidLeague(LeagueType.XFINITY) && player_vm.JustWonChampionship(LeagueType.XFINITY))
            {
                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie("Season/Season_SizzlerVideo_S2ChampionCongrats", MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
            else if (LeagueManager.IsValidLeague(LeagueType.TRUCK) && player_vm.JustWonChampionship(LeagueType.TRUCK))
            {
                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie("Season/Season_SizzlerVideo_S3ChampionCongrats", MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
            else if (LeagueManager.IsValidLeague(LeagueType.DIRT) && player_vm.JustWonChampionship(LeagueType.DIRT))
            {
                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie("Season/Season_SizzlerVideo_S4ChampionCongrats", MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
            else if (player_vm.JustMadeChampionshipRace())
            {
                string movie_name = (league == LeagueType.DIRT)
                    ? "Season/Season_SizzlerVideo_MadeDirtFinals"
                    : "Season/Season_SizzlerVideo_AdvancedToChampionship";

                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie(movie_name, MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
            else if (player_vm.JustMadePlayoffs())
            {
                string movie_name = (league == LeagueType.DIRT)
                    ? "Season/Season_SizzlerVideo_MadeDirtPlayoffs"
                    : "Season/Season_SizzlerVideo_MadePlayoffs";

                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie(movie_name, MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
            else if (player_vm.JustMadeBracketX(12))
            {
                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie("Season/Season_SizzlerVideo_AdvancedToRoundOf12", MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
            else if (player_vm.JustMadeBracketX(8))
            {
                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie("Season/Season_SizzlerVideo_AdvancedToRoundOf8", MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
            else if (player_vm.JustMadeBracketX(6))
            {
                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie("Season/Season_SizzlerVideo_AdvancedToRoundOf6", MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            }
        }

        /// <summary>
        /// Sets the next state before returning DoScreen's coroutine, so the state has already
        /// changed when the caller yields on it.
        /// </summary>
        Coroutine HandleScreen(IScreenHandler handler, STATE nextState)
        {
            m_state = nextState;
            return DoScreen(handler);
        }
    }
}
