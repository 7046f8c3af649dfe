/*
 * Shows a season's schedule and standings. A number selector picks an event, an event box shows
 * its track, laps and the player's standing or finish, and a pooled vertical list shows either
 * points standings or that event's finishing order. All input arrives as named messages registered
 * in mach_init, so a driver sends SetPlayer and SetDisplay first, then the Select and ToggleView
 * messages. Moving between events plays an animation that slides the event box out, recomputes the
 * views and the event box while it is away, then slides it back in. The selected event's position
 * relative to the next event decides which list, if any, is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using TMPro;

using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.Utility;
using DORNEMEX.UI.MachUI;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.Types;

namespace DORNEMEX.UI.Screens.Common_SeasonStandings {
    public class Common_SeasonStandings : AMachScreen {
        /// <summary>
        /// Kinds of content for the leaderboard area. hide_or_show_lists picks RACE_RESULTS for an
        /// event before the next one, POINTS for the next event itself and EVENT_ONLY for any later
        /// event.
        /// </summary>
        private enum ScreenViews {
            NONE = 0,
            RACE_RESULTS,
            POINTS,
            EVENT_ONLY
        }

        /// <summary>
        /// Leaderboard states: ALL shows the leaderboard with the wins and points headers,
        /// SHOW_UP_TO_POINTS shows it without those headers, and NONE hides it.
        /// </summary>
        private enum ListDisplayMode {
            NONE = 0,
            SHOW_UP_TO_POINTS,
            ALL
        }

        [SerializeField] private Image                                                  m_league_logo                   = null;
        [SerializeField] private MachResultsVerticalMenuController                      m_list_controller               = null;
        [SerializeField] private MachVerticalResultsVisualElement                       m_button_prefab                 = null;
        [SerializeField] private Transform                                              m_button_attach_point           = null;

        [SerializeField] private NumberSelector                                         m_race_list_controller          = null;
        [SerializeField] private MUI_ButtonPrompt                                       m_chase_standings_button        = null;
        [SerializeField] private MUI_ButtonPrompt                                       m_league_toggle_button          = null;
        [SerializeField] private TextMeshProUGUI                                        m_season_type                   = null;

        [SerializeField] private GameObject                                             m_standing_container            = null;
        [SerializeField] private TextMeshProUGUI                                        m_standing_label                = null;
        [SerializeField] private TextMeshProUGUI                                        m_standing_text                 = null;
        [SerializeField] private GameObject                                             m_upnext_tag                    = null;

        [SerializeField] private Image                                                  m_event_logo                    = null;
        [SerializeField] private TextMeshProUGUI                                        m_race_number_text              = null;
        [SerializeField] private TextMeshProUGUI                                        m_track_name_text               = null;
        [SerializeField] private TrackInfoDisplay                                       m_track_info                    = null;

        [SerializeField] private GameObject                                             m_purse_object                  = null;
        [SerializeField] private GameObject                                             m_showcase_object               = null;
        [SerializeField] private Animator                                               m_event_box_animator            = null;

        [SerializeField] private GameObject                                             m_leaderboard                   = null;
        [SerializeField] private TextMeshProUGUI                                        m_leaderboard_title             = null;
        [SerializeField] private GameObject                                             m_header_wins                   = null;
        [SerializeField] private GameObject                                             m_header_points                 = null;
        [SerializeField] private TextMeshProUGUI                                        m_wins_label_text               = null;

        /// <summary>
        /// Cached mode, so change_list_state only touches objects on a real change. It starts at
        /// ALL, so a first request for ALL changes nothing.
        /// </summary>
        private ListDisplayMode             m_list_state            = ListDisplayMode.ALL;
        /// <summary>
        /// Three view slots that hide_or_show_lists refills for each selected event. toggle_view
        /// moves m_current_screen_view_idx to the next slot holding a different view.
        /// </summary>
        private ScreenViews[]               m_screen_views          = new ScreenViews[3];
        /// <summary>
        /// Index of the slot on show. It starts at 0 and only toggle_view moves it, so it keeps its
        /// value across event changes.
        /// </summary>
        private int                         m_current_screen_view_idx;
        /// <summary>
        /// Pooled row visuals, created on the first list build and reused by every later Initialize
        /// call for both list kinds.
        /// </summary>
        private List<MachVerticalResultsVisualElement>              m_list_of_visuals       = new List<MachVerticalResultsVisualElement>();
        private ParticipantId                                       m_our_participant_id;
        private SeasonDisplayInfo                                   m_season_display_info;
        /// <summary>
        /// Splits the schedule: a selected index below it is a past event, equal is the next event,
        /// and above is a later one.
        /// </summary>
        private int                                                 m_next_event_idx;
        /// <summary>
        /// Set from the season info in set_displays and stays MAX until then. Only the showcase
        /// check reads it.
        /// </summary>
        private LeagueType                  m_league_type           = LeagueType.MAX;

        // Special animations
        DORNEMEXAnimSequence             right_box_goes_left;
        DORNEMEXAnimSequence             right_box_goes_right;

        public Common_SeasonStandings() : base() {
        }

        /// <summary>
        /// SetParent keeps world position by default, so local position and scale are reset
        /// afterwards to place the row at the attach point's origin at unit scale.
        /// </summary>
        MachVerticalResultsVisualElement instantiate_vertical_button() {
            MachVerticalResultsVisualElement vertical_button = Instantiate<MachVerticalResultsVisualElement>(m_button_prefab);
            vertical_button.transform.SetParent(m_button_attach_point);
            vertical_button.transform.localPosition = Vector3.zero;
            vertical_button.transform.localScale = Vector3.one;
            return (vertical_button);
        }

        /// <summary>
        /// Builds a standings row. Positions are zero-based in the data and shown one-based, so
        /// pointsPos 0 shows as 1. use_points_pos picks the points order, otherwise the bracket
        /// order is used. The last column shows -- only when playoffPoints is 0 and the driver
        /// isn't eligible; an eligible driver with 0 shows 0. The row is marked as ours when its
        /// participant matches the id from SetPlayer.
        /// </summary>
        MachResultsDataElement create_data_element(SPParticipantStandingsDisplayRow result_info, bool use_points_pos) {
            int pos_to_use = (use_points_pos ? result_info.pointsPos + 1 : result_info.bracketPos + 1);
            bool empty = result_info.playoffPoints == 0 && !result_info.playoffPointEligible;
            string end_string = empty ? "--" : result_info.playoffPoints.ToString();
            return new MachResultsDataElement(result_info.driverName, pos_to_use.ToString(), result_info.championshipPoints.ToString(), result_info.winTotal.ToString(), end_string, false, false, result_info.driverNumberImg, (result_info.participantId == m_our_participant_id));
        }

        /// <summary>
        /// Race result row: finishPos 4 shows as 5, and the three score columns are left empty.
        /// </summary>
        MachResultsDataElement create_data_element(SPParticipantResultDisplayRow result_info) {
            int pos_to_use = result_info.finishPos + 1;
            return new MachResultsDataElement(result_info.driverName, pos_to_use.ToString(), string.Empty, string.Empty, string.Empty, false, false, result_info.driverNumberImg, (result_info.participantId == m_our_participant_id));
        }

        /// <summary>
        /// Creates one row for each slot the list controller shows at once. Callers only run it
        /// while the pool is empty, so the pool is built a single time.
        /// </summary>
        void create_points_visual_elements() {
            for (int i = 0; i < m_list_controller.GetVisibleListSize(); i++) {
                m_list_of_visuals.Add(instantiate_vertical_button());
            }
        }

        /// <summary>
        /// Does nothing when the mode is unchanged. NONE hides only the leaderboard and leaves the
        /// two headers in whatever state they had.
        /// </summary>
        void change_list_state(ListDisplayMode new_mode) {
            if (new_mode != m_list_state) {
                switch (new_mode) {
                    case ListDisplayMode.ALL:
                        m_leaderboard.SetActive(true);
                        m_header_wins.SetActive(true);
                        m_header_points.SetActive(true);
                        break;
                    case ListDisplayMode.SHOW_UP_TO_POINTS:
                        m_leaderboard.SetActive(true);
                        m_header_wins.SetActive(false);
                        m_header_points.SetActive(false);
                        break;
                    default:
                        m_leaderboard.SetActive(false);
                        break;
                }
                m_list_state = new_mode;
            }
        }

        /// <summary>
        /// Shows the finishing order of the event at event_idx with the player's row selected. If
        /// our participant isn't among the results, player_index stays 0 and the first row is
        /// selected. Reading list_of_data at that index needs at least one result row.
        /// </summary>
        void initialize_controller_race_results(ISeasonProgressViewModel sp_view_model, int event_idx) {
            change_list_state(ListDisplayMode.ALL);
            List<MachResultsDataElement> list_of_data = new List<MachResultsDataElement>();
            SPParticipantResultDisplayRow[] results_array = sp_view_model.GetEventResults(event_idx);
            if (m_list_of_visuals.Count < 1) {
                create_points_visual_elements();
            }
            int player_index = 0;
            for (int index = 0; index < results_array.Length; ++index) {
                list_of_data.Add(create_data_element(results_array[index]));
                if (results_array[index].participantId == m_our_participant_id) {
                    player_index = index;
                }
            }
            IMachMenuButtonDisplayable selected_driver = list_of_data[player_index];
            string selected_id = selected_driver.GetId();
            m_list_controller.Initialize(list_of_data, m_list_of_visuals, selected_id, m_anim_system);
        }

        /// <summary>
        /// score_string goes into the third constructor slot, where the standings overload puts
        /// championship points. plus_minus_string goes into the fourth, where that overload puts
        /// wins.
        /// </summary>
        MachResultsDataElement create_data_element(string driverName, string finish_place, string plus_minus_string, string playoff_points, string score_string, bool is_red_bar, bool is_green_bar, Sprite driverNumberImg, bool is_our_driver) {
            return new MachResultsDataElement(driverName, finish_place, score_string, plus_minus_string, playoff_points, is_red_bar, is_green_bar, driverNumberImg, is_our_driver);
        }

        /// <summary>
        /// Same flow as the race-results build, but over the points-sorted standings. Positions
        /// come from pointsPos, and the player's row is selected, or the first row if the player
        /// isn't listed.
        /// </summary>
        void initialize_controller_points(ISeasonProgressViewModel sp_view_model) {
            change_list_state(ListDisplayMode.ALL);
            List<MachResultsDataElement> list_of_data = new List<MachResultsDataElement>();
            SPParticipantStandingsDisplayRow[] point_list = sp_view_model.GetPointsSortedStandings();
            if (m_list_of_visuals.Count < 1) {
                create_points_visual_elements();
            }
            int player_index = 0;
            for (int index = 0; index < point_list.Length; ++index) {
                list_of_data.Add(create_data_element(point_list[index], true));
                if (point_list[index].participantId == m_our_participant_id) {
                    player_index = index;
                }
            }
            IMachMenuButtonDisplayable selected_driver = list_of_data[player_index];
            string selected_id = selected_driver.GetId();
            m_list_controller.Initialize(list_of_data, m_list_of_visuals, selected_id, m_anim_system);
        }

        /// <summary>
        /// Registers every message the driver sends and builds the two event-change sequences once,
        /// each bound to m_event_box_animator as it is at init.
        /// </summary>
        protected override void mach_init() {
            m_msg_handler_registry.RegisterImmediateAction<Sprite>("SetLeagueLogo", set_league_logo);

            m_msg_handler_registry.RegisterImmediateAction<ParticipantId>("SetPlayer", set_player_participant_id);

            m_msg_handler_registry.RegisterImmediateAction<SeasonDisplayInfo>("SetDisplay", set_displays);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowLeagueButton", show_toggle_league_button);
            m_msg_handler_registry.RegisterImmediateAction("ToggleView", toggle_view);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", select_up);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", select_down);
            m_msg_handler_registry.RegisterImmediateAction("SelectLeft", select_left);
            m_msg_handler_registry.RegisterImmediateAction("SelectRight", select_right);
            
            bool anim_forward = false;
            bool wait_to_unblock = true;

            // Forwards Animation Sequence
            List<IAnimatableSequenceBlock> temp_anim_seq = new List<IAnimatableSequenceBlock>();
            // Each sequence slides the event box off, runs hide_or_show_lists and
            // fill_in_event_display, then slides it back on, so the content changes between the
            // two clips. This one plays OffLeft then OnRight; the backward one plays OffRight then
            // OnLeft.
            temp_anim_seq.Add(new DORNEMEXAnimSequenceAnimator(new DORNEMEXAnimator(m_event_box_animator, "EventInfo_OffLeft", anim_forward), wait_to_unblock));
            temp_anim_seq.Add(new DORNEMEXAnimSequenceAction(hide_or_show_lists));
            temp_anim_seq.Add(new DORNEMEXAnimSequenceAction(fill_in_event_display));
            temp_anim_seq.Add(new DORNEMEXAnimSequenceAnimator(new DORNEMEXAnimator(m_event_box_animator, "EventInfo_OnRight", anim_forward), wait_to_unblock));
            right_box_goes_right = new DORNEMEXAnimSequence(temp_anim_seq);
            // Backwards Animation Sequence
            List<IAnimatableSequenceBlock> temp_anim_seqB = new List<IAnimatableSequenceBlock>();
            temp_anim_seqB.Add(new DORNEMEXAnimSequenceAnimator(new DORNEMEXAnimator(m_event_box_animator, "EventInfo_OffRight", anim_forward), wait_to_unblock));
            temp_anim_seqB.Add(new DORNEMEXAnimSequenceAction(hide_or_show_lists));
            temp_anim_seqB.Add(new DORNEMEXAnimSequenceAction(fill_in_event_display));
            temp_anim_seqB.Add(new DORNEMEXAnimSequenceAnimator(new DORNEMEXAnimator(m_event_box_animator, "EventInfo_OnLeft", anim_forward), wait_to_unblock));
            right_box_goes_left = new DORNEMEXAnimSequence(temp_anim_seqB);
        }

        void select_up() {
            m_list_controller.ShiftWindowUp();
        }

        void select_down() {
            m_list_controller.ShiftWindowDown();
        }

        /// <summary>
        /// Remembers the index before the decrement and plays the backward sequence only if the
        /// index moved. A press that leaves the selection where it is leaves the displays
        /// untouched, since the refresh runs inside the sequence.
        /// </summary>
        void select_left() {
            int current_idx = m_race_list_controller.GetSelectedIdx();
            m_race_list_controller.DecrementPressed();
            if (current_idx != m_race_list_controller.GetSelectedIdx()) {
                m_anim_system.PlayDecoration(right_box_goes_left);
            }
        }

        /// <summary>
        /// Mirror of select_left, using the increment and the forward sequence.
        /// </summary>
        void select_right() {
            int current_idx = m_race_list_controller.GetSelectedIdx();
            m_race_list_controller.IncrementPressed();
            if (current_idx != m_race_list_controller.GetSelectedIdx()) {
                m_anim_system.PlayDecoration(right_box_goes_right);
            }
        }

        /// <summary>
        /// Recomputes the view slots for the newly selected event and applies them. Slot 0 gets the
        /// view for the event's position relative to m_next_event_idx. For example, with next event
        /// 5, selecting 3 gives RACE_RESULTS, 5 gives POINTS and 7 gives EVENT_ONLY. For a later
        /// event the list mode isn't set here; update_screen_view sets NONE when the current slot
        /// shows EVENT_ONLY.
        /// </summary>
        void hide_or_show_lists() {
            int current_highlighted_idx = m_race_list_controller.GetSelectedIdx();

            update_race_number();

            // Clears every slot so no view from the previous event survives.
            for (int i = 0; i < m_screen_views.Length; ++i) {
                m_screen_views[i] = ScreenViews.NONE;
            }

            if (current_highlighted_idx == m_next_event_idx) {
                m_screen_views[0] = ScreenViews.POINTS;
                change_list_state(ListDisplayMode.ALL);
            }
            else if (current_highlighted_idx < m_next_event_idx) {
                m_screen_views[0] = ScreenViews.RACE_RESULTS;
                change_list_state(ListDisplayMode.SHOW_UP_TO_POINTS);
            }
            else {
                m_screen_views[0] = ScreenViews.EVENT_ONLY;
            }
            // Copies the last view seen into each empty slot after it. With only slot 0 set, all
            // three slots end up holding the same view, so next_screen_idx finds no other view to
            // move to.
            ScreenViews bad = ScreenViews.NONE;
            for (int i = 0; i < m_screen_views.Length; ++i) {
                if (m_screen_views[i] != ScreenViews.NONE) {
                    bad = m_screen_views[i];
                }
                else {
                    m_screen_views[i] = bad;
                }
            }
            // Rebuilds the list for the current slot's view before the prompt is refreshed again
            // below.
            update_screen_view();
            if (current_highlighted_idx < m_next_event_idx && m_screen_views[0] != ScreenViews.RACE_RESULTS) {
                m_screen_views[1] = ScreenViews.RACE_RESULTS;
            }
            update_chase_toggle_button();
            // The up-next tag shows only on the next event itself.
            m_upnext_tag.SetActive(current_highlighted_idx == m_next_event_idx);
        }

        /// <summary>
        /// Fills the event box for the selected event. The standing area shows the player's bracket
        /// standing on the next event and the player's finish on past events. For later events it
        /// is hidden and cleared.
        /// </summary>
        void fill_in_event_display() {
            ISeasonInfo season_info = m_season_display_info.seasonInfo;
            int current_highlighted_idx = m_race_list_controller.GetSelectedIdx();
            if (current_highlighted_idx == m_next_event_idx) {
                m_standing_container.SetActive(true);
                int bracket_pos = m_season_display_info.season_player_progress.GetBracketPos();
                // Bracket position is zero-based, so 2 becomes the ordinal of 3.
                m_standing_text.text = StringUtil.MakeOrdinalString(bracket_pos + 1);
                m_standing_label.text = "My Standing";
            }
            else if (current_highlighted_idx < m_next_event_idx) {
                m_standing_container.SetActive(true);
                int result = m_season_display_info.season_player_progress.GetFinishPos(current_highlighted_idx);
                // A finish position below 0 means no result for that event and shows DNR; 0 shows
                // as the ordinal of 1.
                m_standing_text.text = result > -1 ? StringUtil.MakeOrdinalString(result + 1) : "DNR";
                m_standing_label.text = "My Finish";
            }
            else {
                m_standing_container.SetActive(false);
                m_standing_text.text = string.Empty;
                m_standing_label.text = string.Empty;
            }

            // Event display
            SeasonEvent curr_event = season_info.seasonEventList[current_highlighted_idx];
            IEventInfo event_info = curr_event.eventInfo;
            LeagueType league_type = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            m_event_logo.sprite = event_info.track.logoTexture;
            m_track_name_text.text = event_info.track.fullName;
            TrackSettings.Data track_settings_data = GSProxy.gameState.GetTrackSettingsData();
            // Lap count comes from the game-wide race length setting applied to this event, using
            // its aMain value.
            int num_laps = TrackSettingsConfig.GetRaceLengthInfo(track_settings_data.raceLength).GetLapCountForEvent(event_info).aMain;
            m_track_info.SetData(event_info.track.trackMapData.GetSprite(), event_info.track.location, event_info.track.trackLength, num_laps, event_info.track.trackBankingType, event_info.winningsValue, event_info.timeOfDay, LeagueType.MAX, false);

            // Showcase marking applies only in career mode, checked against this screen's league
            // type and the event id.
            if (m_season_display_info.isCareer) {
                ICareerProgress career_progress = get_career_progress();          
                m_showcase_object.SetActive(career_progress.IsEventShowcase(m_league_type, event_info.id));
            } else {
                m_showcase_object.SetActive(false);
            }           
        }

        void update_race_number() {
            int current_idx = m_race_list_controller.GetSelectedIdx();
            // Shown one-based: index 0 reads Race 1.
            m_race_number_text.text = "Race " + (current_idx + 1).ToString();
        }

        void set_league_logo(Sprite logo) {
            m_league_logo.sprite = logo;
        }

        void show_toggle_league_button(bool show) {
            m_league_toggle_button.gameObject.SetActive(show);
        }

        void set_player_participant_id(ParticipantId player) {
            m_our_participant_id = player;
        }

        /// <summary>
        /// Walks forward from the current slot, wrapping around, and returns the first slot with a
        /// different view. With slots POINTS, POINTS, RACE_RESULTS and current 0, it returns 2. If
        /// every slot holds the same view it returns the current index, which callers read as
        /// nothing to switch to.
        /// </summary>
        int next_screen_idx() {
            ScreenViews current_screen = m_screen_views[m_current_screen_view_idx];
            for (int i = 0; i < m_screen_views.Length; ++i) {
                int next_idx = (m_current_screen_view_idx + 1 + i) % m_screen_views.Length;
                if (m_screen_views[next_idx] != current_screen) {
                    return next_idx;
                }
            }
            return m_current_screen_view_idx;
        }

        /// <summary>
        /// Labels the prompt with the view a toggle would switch to. The prompt is hidden when that
        /// target is EVENT_ONLY or NONE, or when no other slot exists to move to.
        /// </summary>
        void update_chase_toggle_button() {
            ScreenViews current_screen = m_screen_views[next_screen_idx()];
            bool has_prompt = true;
            if (current_screen == ScreenViews.POINTS) {
                m_chase_standings_button.SetButtonPromptText("Switch to Points Standings");
            }
            else if (current_screen == ScreenViews.RACE_RESULTS) {
                m_chase_standings_button.SetButtonPromptText("Switch to Race Results");
            }
            else {
                m_chase_standings_button.SetButtonPromptText(string.Empty);
                has_prompt = false;
            }
            if(m_current_screen_view_idx == next_screen_idx()) {
                m_chase_standings_button.SetButtonPromptText(string.Empty);
                has_prompt = false;
            }
            m_chase_standings_button.gameObject.SetActive(has_prompt);
        }

        /// <summary>
        /// Refreshes the prompt, then rebuilds the list for the current slot's view.
        /// </summary>
        void update_screen_view() {
            update_chase_toggle_button();
            if (m_screen_views[m_current_screen_view_idx] == ScreenViews.POINTS) {
                switch_to_points_view();
            }
            else if (m_screen_views[m_current_screen_view_idx] == ScreenViews.RACE_RESULTS) {
                switch_to_race_results_view();
                // Must follow the rebuild, because initialize_controller_race_results sets ALL.
                // This call narrows the mode to SHOW_UP_TO_POINTS, hiding the wins and points
                // headers.
                change_list_state(ListDisplayMode.SHOW_UP_TO_POINTS);
            }
            else if (m_screen_views[m_current_screen_view_idx] == ScreenViews.EVENT_ONLY) {
                change_list_state(ListDisplayMode.NONE);
            }
        }

        void toggle_view() {
            // Plays the page sound and advances only when next_screen_idx offers a different slot.
            if (m_current_screen_view_idx != next_screen_idx()) {
                DORNEMEXAudio.PlayUISound(UISound.PageFlipRight);
                m_current_screen_view_idx = next_screen_idx();
                update_screen_view();
            }
        }

        void switch_to_race_results_view() {
            int current_idx = m_race_list_controller.GetSelectedIdx();
            m_leaderboard_title.text = "Race Results";
            // Results are for the event the selector currently points at.
            initialize_controller_race_results(m_season_display_info.viewModel, current_idx);
        }

        void switch_to_points_view() {
            // Resets the wins header text before building the standings list.
            m_wins_label_text.text = "Wins";
            m_leaderboard_title.text = "Points Standing";
            initialize_controller_points(m_season_display_info.viewModel);
        }

        ICareerProgress get_career_progress() {
            ICareerProgress r_cp = GSProxy.gameState.GetCareerProgress();
            return r_cp;
        }

        /// <summary>
        /// Handles SetDisplay. It stores the season data, starts the event selector at the next
        /// event and builds the points list first. fill_in_event_display and hide_or_show_lists
        /// then read the selector's index, so the selector is initialized before them. SetPlayer
        /// must already have been handled for the player's row to be found.
        /// </summary>
        void set_displays(SeasonDisplayInfo display_info) {
            m_league_type = display_info.seasonInfo.leagueType;
            m_season_display_info = display_info;
            m_next_event_idx = display_info.nextEventIndex;
            m_race_list_controller.Init(0, display_info.seasonInfo.seasonEventList.Count, display_info.nextEventIndex, m_anim_system);
            // Career mode shows a fixed title; otherwise the season's own name is shown.
            m_season_type.text = GSProxy.IsCareerMode() ? "Season Schedule" : display_info.seasonInfo.seasonName;
            m_purse_object.SetActive(display_info.isCareer);
            switch_to_points_view();
            fill_in_event_display();
            hide_or_show_lists();
        }
    }
}
