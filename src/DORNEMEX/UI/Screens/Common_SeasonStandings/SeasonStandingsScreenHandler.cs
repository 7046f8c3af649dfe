/*
 * Drives the season standings screen. It gathers season progress either for a chosen league in
 * career mode or from the single current season, and sends it to the screen as SetPlayer,
 * SetLeagueLogo, ShowLeagueButton and SetDisplay messages, in that order. A coroutine reads input
 * once per frame and turns it into selection, view-toggle, league-cycle or exit messages. The list
 * of leagues that can be cycled is built at init, and a league switch is the handler's only
 * tracked change. A small utility decides which career leagues the player takes part in.
 */
#pragma warning disable CS0168

using System.Collections;
using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;
using DORNEMEX.AudioSystem;
using DORNEMEX.Types;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Common_SeasonStandings {
    public class Common_SeasonStandingsReturn : HandlerReturn {
        public enum STATE {
            BACK = 0,
            POINTS,
        }

        public STATE next_state;
        public Common_SeasonStandingsReturn(HandlerAction action_to_exit) : base(action_to_exit) { }
    }

    /// <summary>
    /// Everything the screen needs to draw one season, carried in a single SetDisplay message.
    /// </summary>
    public struct SeasonDisplayInfo {
        public ISeasonProgressPlayerViewModel   season_player_progress;
        public ISeasonProgressViewModel         viewModel;
        public ISeasonInfo                      seasonInfo;
        public int                              prevSelectedEventIndex;
        public int                              nextEventIndex;
        public bool                             startInChaseView;
        public bool                             hasChase;
        public bool                             isCareer;
        public SeasonDisplayInfo(ISeasonProgressPlayerViewModel player_progress, 
           ISeasonProgressViewModel view_model, 
           ISeasonInfo season_info,
           int current_selected_event_index,
           int next_event_index, 
           bool start_in_chase, 
           bool has_chase,
           bool is_career) {
            season_player_progress = player_progress;
            viewModel = view_model;
            seasonInfo = season_info;
            prevSelectedEventIndex = current_selected_event_index;
            nextEventIndex = next_event_index;
            startInChaseView = start_in_chase;
            hasChase = has_chase;
            isCareer = is_career;
        }
    }

    public class Common_SeasonStandingsHandler : AMachScreenHandler<Common_SeasonStandingsReturn> {
        private bool                m_has_chase;
        private LeagueType          m_current_league;
        private bool                m_career_mode;
        /// <summary>
        /// Passed to the screen as the previously selected event. A league switch with reset
        /// recomputes it from that league's season progress.
        /// </summary>
        private int                 m_starting_event_idx;
        /// <summary>
        /// Set when the player cycles leagues and reported by changes_were_made; cancel_changes
        /// clears it.
        /// </summary>
        private bool                m_switched_series;
        /// <summary>
        /// Leagues that ALT1 cycles through. Having more than one makes the league button visible.
        /// </summary>
        private List<LeagueType>    m_showable_leagues = new List<LeagueType>();        

        /// <summary>
        /// The screen is looked up by its type's full name.
        /// </summary>
        public Common_SeasonStandingsHandler(LeagueType selected_league, bool career_mode, int start_event_idx) 
            : base(typeof(Common_SeasonStandings).ToString(), HandlerAction.HA_PRESENT) {
            m_current_league = selected_league;
            m_career_mode = career_mode;
            m_starting_event_idx = start_event_idx;
        }

        protected override bool m_uses_screen_history_system {
            get {
                return false;
            }
        }

        protected override void mach_init() {
            base.mach_init();
            // Showable leagues are gathered before the first display pass because set_all_displays
            // reads their count for the league button.
            initialize_showable_leagues();
            set_all_displays(m_current_league, false);
        }

        void set_all_displays(LeagueType league, bool reset_selected_event) {
            ISeasonProgress season_progress                 = get_season_progress(league);
            // Sent before SetDisplay, since the screen matches list rows against this participant
            // while building lists during SetDisplay.
            m_screen.DoImmediateAction("SetPlayer", season_progress.GetPlayerParticipantId());

            m_screen.DoImmediateAction("SetLeagueLogo", InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league).logo);

            m_has_chase                     = season_progress.GetSeasonInfo().hasChase;

            m_screen.DoImmediateAction("ShowLeagueButton", m_showable_leagues.Count > 1);
            // Career mode uses the per-league view models and can reset the starting event to the
            // league's current one. start_in_chase is false here.
            if (m_career_mode) { 
                if (reset_selected_event) {
                    m_starting_event_idx = SeasonProgressUtil.GetValidCurrentEventIndex(season_progress);            
                }
                SeasonDisplayInfo display_info = new SeasonDisplayInfo(get_career_progress().GetSeasonProgressPlayerViewModelByLeague(league),
                get_career_progress().GetSeasonProgressViewModelByLeague(league), 
                season_progress.GetSeasonInfo(), 
                m_starting_event_idx, 
                SeasonProgressUtil.GetValidCurrentEventIndex(season_progress), 
                false, 
                m_has_chase, 
                m_career_mode);
                m_screen.DoImmediateAction("SetDisplay", display_info);
            }
            else {
                // Outside career mode the data comes from the single current season, and
                // m_has_chase is passed as both start_in_chase and has_chase.
                SeasonDisplayInfo display_info = new SeasonDisplayInfo(GSProxy.gameState.GetSeasonProgressPlayerViewModel(),
                GSProxy.gameState.GetSeasonProgressViewModel(), 
                GSProxy.gameState.GetSeasonProgress().GetSeasonInfo(), 
                m_starting_event_idx, 
                SeasonProgressUtil.GetValidCurrentEventIndex(), 
                m_has_chase, 
                m_has_chase, 
                m_career_mode);
                m_screen.DoImmediateAction("SetDisplay", display_info);
            }

        }

        protected override IEnumerator mach_update() {
            // Gives -1 if the current league isn't in the showable list; the first ALT1 press then
            // moves to index 0.
            int current_league_idx = m_showable_leagues.FindIndex(x => x == m_current_league);

            bool m_should_exit = false;
            // The else-if chain acts on at most one input per pass, in the order up, down, left,
            // right, cancel, ALT1, ALT2.
            while (!m_should_exit) {
                bool did_yield = false;
                if (m_input_state.UP) {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN) {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.LEFT) {
                    m_screen.DoImmediateAction("SelectLeft");
                }
                else if (m_input_state.RIGHT) {
                    m_screen.DoImmediateAction("SelectRight");

                }
                else if (m_input_state.CANCEL_BTN) {
                    SetReturnValue(new Common_SeasonStandingsReturn(HandlerAction.HA_BACK));
                    m_should_exit = true;
                }
                else if (m_input_state.ALT1_BTN) {
                    if (m_showable_leagues.Count > 1) {
                        play_sound(HandlerAction.HA_OPTION);
                        // Cycles with wraparound: with three leagues, index 2 goes to 3 and is
                        // reset to 0.
                        current_league_idx++;
                        if (current_league_idx >= m_showable_leagues.Count) {
                            current_league_idx = 0;
                        }
                        // Waits on the league manager's switch only when the target differs from
                        // its current league. It then redraws everything with the selection reset
                        // to that league's current event.
                        if (!InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.CurrentLeagueMatches(m_showable_leagues[current_league_idx])) {
                            yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(m_showable_leagues[current_league_idx]);
                        }
                        set_all_displays(m_showable_leagues[current_league_idx], true);
                        m_switched_series = true;
                    }
                }
                else if (m_input_state.ALT2_BTN) {
                    m_screen.DoImmediateAction("ToggleView");
                }
                // Ends each pass by yielding one frame, so input is read once per frame.
                if (!did_yield) {
                    yield return null;
                }
            }
        }

        public override Common_SeasonStandingsReturn GetExitValue() {
            return new Common_SeasonStandingsReturn(HandlerAction.HA_EXIT);
        }

        protected override bool changes_were_made() {
            // Only a league switch counts as a change.
            return m_switched_series;
        }

        protected override IEnumerator cancel_changes(bool save) {
            m_switched_series = false;
            yield return base.cancel_changes(save);
        }

        protected override void child_screen_activated() {
            // On return from a child screen, the league manager's current league becomes this
            // screen's league and everything is redrawn with the selection reset.
            m_current_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            set_all_displays(m_current_league, true);
        }

        protected override string get_tab_name() {
            return "Schedule";
        }

        private ISeasonProgress get_season_progress(LeagueType league) {
            ISeasonProgress season_progress =  m_career_mode ? get_career_progress().GetSeasonProgressByLeague(league) : GSProxy.gameState.GetSeasonProgress();
            return season_progress;
        }

        private ICareerProgress get_career_progress() {
            ICareerProgress r_cp = GSProxy.gameState.GetCareerProgress();
            return r_cp;
        }

        private void initialize_showable_leagues() {
            // Career mode lists every valid league the player is involved in; otherwise only the
            // league given to the constructor is listed.
            if (m_career_mode) {
                LeagueManager.ForAllValidLeagues((LeagueType lt) =>  {
                    if (SeasonStandingsUtil.IsPlayerInvolvedInLeague(lt)) {
                        m_showable_leagues.Add(lt);
                    }
                });
            } else {
                m_showable_leagues.Add(m_current_league);
            }
        }
    }

    public static class SeasonStandingsUtil {
        /// <summary>
        /// Returns false when there is no career player state. Otherwise it is true for a league
        /// the player is in, or for the player's hot seat league when the player has one.
        /// </summary>
        public static bool IsPlayerInvolvedInLeague(LeagueType lt) {
            ICareerPlayerState r_cps = GSProxy.gameState.GetCareerProgress().GetCareerPlayerState();
            if(r_cps == null) {
                return false;
            }
            return r_cps.PlayerIsInLeague(lt) || (r_cps.PlayerIsInHotSeatLeague() && r_cps.GetHotSeatLeague() == lt);
        }
    }
}
