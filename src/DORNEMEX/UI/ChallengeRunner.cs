/*
 * Runs challenge mode as a coroutine state machine. Run loops over STATE values until EXIT: each
 * case shows a screen or starts a race, then picks the next state from what came back. The
 * scenario manager from game state holds the current pack and scenario that the states share.
 * Source selection sets the pack, challenge selection picks the scenario, and the race case reads
 * both back. Race results are passed into the next challenge selection screen and then cleared.
 * After a race that may finish a standard pack, check_for_videos plays a completion movie and
 * saves.
 */
using DORNEMEX.AudioSystem;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Platform;
using DORNEMEX.Platform.PC;
using DORNEMEX.Types;
using DORNEMEX.UI;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Challenge_MachSelection;
using DORNEMEX.UI.Screens.Challenge_MachSourceSelection;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.Utility.MemCard;
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DORNEMEX.UI
{
    /// <summary>
    /// Mode runner driven by its Run coroutine. The constructor used decides whether it begins at
    /// source selection or directly in a race.
    /// </summary>
    public class ChallengeRunner : AModeRunner
    {
        /// <summary>
        /// Steps of the Run loop. START only forwards to SOURCE_SELECTION, and EXIT ends the loop.
        /// </summary>
        private enum STATE
        {
            START,
            CHALLENGE_SELECTION,
            SOURCE_SELECTION,
            RACE,
            STORE,
            EXIT,
        }

        /// <summary>
        /// Results of the latest race, or null. Handed to the challenge selection screen and reset
        /// to null after it. Results are kept after a race only when the raced scenario is
        /// complete.
        /// </summary>
        RaceResultsHandler m_race_return = null;

        /// <summary>
        /// Scenario index chosen from outside the mode, with -1 meaning none. When it is not -1,
        /// Run starts in RACE on that scenario of pack 0. It is also passed once to the challenge
        /// selection screen and then reset to -1.
        /// </summary>
        int m_outside_selected_scenario = -1;

        /// <summary>
        /// Start the challenge runner from the challenge source selection screen
        /// </summary>
        public ChallengeRunner() { }

        /// <summary>
        /// Start the challenge runner from the race with the specified scenario selected
        /// </summary>
        /// <param name="selectedScenario">The specified scenario</param>
        public ChallengeRunner(int selectedScenario)
        {
            m_outside_selected_scenario = selectedScenario;
        }

        /// <summary>
        /// Sets the game mode and the CUP league before the loop. Each pass ends with yield return
        /// null, so the next state runs one frame later.
        /// </summary>
        public override IEnumerator Run()
        {
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CHALLENGES);
            yield return UIUtility.UI_SetCurrentLeague(LeagueType.CUP);

            // Marketing builds on PC load the mappings of virtual controller 0 when it exists.
            // Marketing builds on any platform then force scenario 0, so the mode opens straight
            // in a race.
            if (Policy.IsMarketingBuild())
            {
                if (PlatformProxy.platformFeatures.GetPlatformType().isPC)
                {
                    IPCPlatformFeatures pcf = PlatformProxy.platformFeatures as IPCPlatformFeatures;
                    if (pcf != null)
                    {
                        IVirtualPCController vc = pcf.GetPCControllerManager().GetVirtualController(0);
                        if (vc != null)
                        {
                            vc.LoadMappings();
                        }
                    }
                }
                m_outside_selected_scenario = 0;
            }

            STATE state;

            // With no outside scenario the loop begins at START. Otherwise pack 0 and the given
            // scenario are set on the scenario manager before the first RACE step, which reads
            // them back.
            if (m_outside_selected_scenario == -1)
            {
                state = STATE.START;
            }
            else
            {
                state = STATE.RACE;
                IScenarioPack current_pack = ScenarioWarehouse.GetScenarioPack(0);

                IScenarioManager sm = get_scenario_manager();
                sm.SetCurrentPack(current_pack);
                sm.SetCurrentScenario(m_outside_selected_scenario);
            }

            while (state != STATE.EXIT)
            {
                switch (state)
                {
                    case STATE.START:
                        state = STATE.SOURCE_SELECTION;
                        break;

                    case STATE.SOURCE_SELECTION:
                        // update the DLCs
                        yield return DLCManager.UpdateDLC();
                        {
                            // The screen's result picks the next state. STORE opens the store.
                            // SELECT_CHALLENGE makes the chosen pack current before challenge
                            // selection. Any other value exits the mode.
                            Challenge_MachSourceSelectionHandler handler = new Challenge_MachSourceSelectionHandler();
                            yield return MachUIWindowManager.DoScreen(handler);
                            switch (handler.GetReturnValue().selection)
                            {
                                case Challenge_MachSourceSelectionReturn.ReturnValue.STORE: state = STATE.STORE; break;
                                case Challenge_MachSourceSelectionReturn.ReturnValue.SELECT_CHALLENGE:
                                {
                                    get_scenario_manager().SetCurrentPack(handler.GetReturnValue().scenario_selection);
                                    state = STATE.CHALLENGE_SELECTION;
                                    break;
                                }
                                default: state = STATE.EXIT; break;
                            }
                        }
                        break;

                    case STATE.CHALLENGE_SELECTION:

                        // Receives the last race results and any outside scenario. Both are
                        // cleared after the screen returns, so a later visit starts without them.
                        Challenge_MachSelectionHandler challenge_select_handler = new Challenge_MachSelectionHandler(m_race_return, m_outside_selected_scenario);
                        yield return MachUIWindowManager.DoScreen(challenge_select_handler);

                        m_race_return = null;
                        m_outside_selected_scenario = -1;

                        // Only NONE and RACE change the state. Any other value leaves state as
                        // CHALLENGE_SELECTION, so the screen shows again on the next pass.
                        switch (challenge_select_handler.GetReturnValue().next_state)
                        {
                            case Challenge_MachSelectionReturn.STATE.NONE: state = STATE.SOURCE_SELECTION; break;
                            case Challenge_MachSelectionReturn.STATE.RACE: state = STATE.RACE; break;
                        }
                        break;

                    case STATE.RACE:
                        SimpleUIRaceEntryHandler race_handler = new SimpleUIRaceEntryHandler();

                        IScenarioManager sm = get_scenario_manager();
                        // The launch is prepared before the current scenario and pack are read
                        // below.
                        yield return sm.PrepareToLaunchScenario();

                        DORNEMEXScenario scenario = sm.GetCurrentScenario();
                        IScenarioPack current_pack = sm.GetCurrentPack();

                        // Computed before the race. It is true when the completed count is one
                        // below the pack's scenario count, e.g. 9 completed of 10. Only then can
                        // this race finish the pack, which gates check_for_videos.
                        bool almost_complete = 
                            sm.GetCompletedScenarioCount(current_pack.id) == current_pack.GetNumberOfScenarios() - 1;
                        // Holding either shift key skips the race. The scenario is marked
                        // completed, a new RaceResultsHandler records a completed scenario, the
                        // manager is told the scenario returned, and the PreRace_Fade fader is
                        // popped.
                        if (InputSys.Global().Debug_GetKeyDown(Input.DORNEMEXKeyCode.LEFT_SHIFT) || 
                            InputSys.Global().Debug_GetKeyDown(Input.DORNEMEXKeyCode.RIGHT_SHIFT))
                        {
                            sm.SetCurrentScenarioCompleted();
                            m_race_return = new RaceResultsHandler(); // Create fake return data
                            m_race_return.NotifyCompletedScenario();
                            sm.NotifyReturnedFromScenario();

                            MUI_ScreenFader fader = UI_Attach.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();
                            fader.PopFader("PreRace_Fade");
                        }
                        else
                        {
                            // The event info is looked up by the scenario's event id and handed to
                            // the race entry point.
                            IEventInfo event_info = GSProxy.gameState.GetGameDataProvider().eventList.GetById(scenario.GetEventId());

                            {
                                // The winning position threshold picks the spotter phrase
                                // override: 1, 5 and 10 select their own phrases and any other
                                // value selects NONE. For example, a threshold of 5 gives CH_TOP5.
                                // The override is reset to NONE after the race.
                                var position_threshold = scenario.GetWinningFinishPositionThreshold();

                                DORNEMEXAudio.spotterPlayer.phraseOverride =
                                    (position_threshold == 1) ? SpotterPhraseOverride.CH_WIN  :
                                    (position_threshold == 5) ? SpotterPhraseOverride.CH_TOP5  :
                                    (position_threshold == 10)? SpotterPhraseOverride.CH_TOP10  : SpotterPhraseOverride.NONE;
                            }

                            yield return UIRaceEntryPoint.DoRace(race_handler, event_info);
                            m_race_return = race_handler.results;
                            DORNEMEXAudio.spotterPlayer.phraseOverride = SpotterPhraseOverride.NONE;
                            // Results are taken from the race handler and the manager is told the
                            // scenario returned. record_race_results then runs to completion
                            // before the loop goes on.
                            sm.NotifyReturnedFromScenario();
                            yield return DORNEMEXCoroutine<DORNEMEXCoroutineNoReturnVal>.Start("record_race_results", record_race_results()).theCoroutine;
                        }

                        // Completion movies are checked only when results exist, the pack was one
                        // short before this race, and the current scenario is now complete.
                        if (m_race_return != null && almost_complete && sm.IsCurrentScenarioComplete())
                        {
                            yield return check_for_videos();
                        }

                        // Results of an incomplete scenario are dropped, so the selection screen
                        // receives null.
                        if (!sm.IsCurrentScenarioComplete())
                        {
                            m_race_return = null;
                        }

                        // loop back to challenge select
                        state = STATE.CHALLENGE_SELECTION;
                        break;

                    case STATE.STORE: yield return StoreRunner.RunStore(); state = STATE.SOURCE_SELECTION; break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Records race results and awards
        /// </summary>
        private IEnumerator record_race_results()
        {
            // Clears cached wins at the current track, checks generic awards against the player's
            // result, then saves. It reads m_race_return, so it runs after the results are
            // assigned.
            GSProxy.ClearCacheWinsAtCurrentTrack();
            AwardManager.CheckForGenericAwards(m_race_return.GetPlayerResult());
            yield return MemCardSystem.Save();
        }

        /// <summary>
        /// Show completion challenge movies if we have finished the set
        /// </summary>
        IEnumerator check_for_videos()
        {
            IScenarioManager sm = get_scenario_manager();

            IScenarioPack pack = sm.GetCurrentPack();

            // Only packs in the Standard scenario set have a completion movie. Other packs return
            // at once.
            if (pack.scenarioSet != ScenarioSet.Standard)
            {
                yield break;
            }

            // Any uncompleted index from 0 to count-1 ends the check. The movie therefore plays
            // only when every scenario in the pack is completed, and it is followed by a save.
            int total_challenge_count = pack.GetNumberOfScenarios();
            for (int i = 0; i < total_challenge_count; i++)
            {
                if (!sm.IsScenarioCompleted(pack.id, i))
                {
                    yield break;
                }
            }

            yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie("Challenges/Challenges_Sizzler_AllChallengesComplete", MoviePlayer.PlaybackFlags.ALLOW_SKIP);
            yield return MemCardSystem.Save();
        }

        private IScenarioManager get_scenario_manager()
        {
            // Fetched from game state on each call rather than cached.
            IScenarioManager sm = GSProxy.gameState.GetScenarioManager();
            return sm;
        }
    }
}
