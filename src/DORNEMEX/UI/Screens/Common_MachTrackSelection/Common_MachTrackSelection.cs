/*
 * Drives the track selection screen's visuals in response to named messages from its handler.
 * mach_init maps each message name to a method here: synchronous ones update widgets at once,
 * while coroutine ones such as the race and win count-ups and the new-medal animation let the
 * handler wait for them to finish. SetTrackButtons fills the vertical track menu, and
 * SetEventDisplay redraws the stats, trophy and screenshot panel for one event. Trophy animations
 * depend on two flags kept across calls, so the panel reacts to whether the previous track shown
 * had a trophy. The selected track's id and locked flag are read back through requests.
 */
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.TrackData;
using DORNEMEX.Types;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Screens.Common_MachTrackSelection
{
    public class Common_MachTrackSelection : AMachScreen
    {
        /// <summary>
        /// The trophy pictures of the track records, one for each standing a player can have at a
        /// track.
        /// </summary>
        [Serializable]
        public class TrophyLevels
        {
            [SerializeField] private Sprite m_max_win_trophy;
            [SerializeField] private Sprite m_lower_win_trophy;
            [SerializeField] private Sprite m_grandfather_trophy;
            [SerializeField] private Sprite m_raced_trophy;
            [SerializeField] private Sprite m_empty_trophy;
            [SerializeField] private Sprite m_have_not_raced_trophy;
            [SerializeField] private Sprite m_multiplayer_participated_trophy;

            /// <summary>
            /// A win at the hardest level the player has won at.
            /// </summary>
            public Sprite GetMaxWinTrophy()
            {
                return m_max_win_trophy;
            }

            /// <summary>
            /// A win at a level below the hardest one won at.
            /// </summary>
            public Sprite GetLowerWinTrophy()
            {
                return m_lower_win_trophy;
            }

            /// <summary>
            /// A level counted as won because a harder one was won.
            /// </summary>
            public Sprite GetGrandfatherTrophy()
            {
                return m_grandfather_trophy;
            }

            /// <summary>
            /// A level raced without a win.
            /// </summary>
            public Sprite GetRacedTrophy()
            {
                return m_raced_trophy;
            }

            public Sprite GetEmptyTrophy()
            {
                return m_empty_trophy;
            }

            public Sprite GetHaveNotRacedTrophy()
            {
                return m_have_not_raced_trophy;
            }

            public Sprite GetMultiplayerParticipatedTrophy()
            {
                return m_multiplayer_participated_trophy;
            }
        }

        [SerializeField] private CountBox m_races_box;
        [SerializeField] private CountBox m_wins_box;
        [SerializeField] private List<TrackSelectionMenuButton_N19> m_visual_elements;
        [SerializeField] private TrackSelectionVerticalMenuController_N19 m_track_menu;
        [SerializeField] private Transform m_button_attach_point;
        [SerializeField] private GameObject m_track_display;
        [SerializeField] private TrackInfoDisplay m_track_info;
        [SerializeField] private SpriteCrossFade m_track_logo;
        [SerializeField] private TextMeshProCrossFade m_track_name;
        [SerializeField] private TextMeshProCrossFade m_trophy_level_text;
        [SerializeField] private SpriteCrossFade m_trophy_level_graphic;
        [SerializeField] private TrophyLevels m_trophy_levels;
        [SerializeField] private MUI_ButtonPrompt m_cycle_event_display;
        [SerializeField] private TextMeshProUGUI m_title;
        [SerializeField] private MUI_ButtonPrompt m_settings_button;
        [SerializeField] private MUI_ButtonPrompt m_competition_button;
        [SerializeField] private GameObject m_button_prompt_controller;
        [SerializeField] private SpriteCrossFade m_track_screenshot;
        [SerializeField] private MUI_ButtonPrompt m_store_button;
        [SerializeField] private MUI_ButtonPrompt m_accept_button;
        [SerializeField] private Animator m_track_stats_anim;
        [SerializeField] private Animator m_old_track_image_anim;
        [SerializeField] private Animator m_new_track_image_anim;

        private const bool IS_NOT_LOOPING = false;
        private const string MEDAL_PRESENT_ANIM = "MedalPresent";
        private const string MEDAL_UNPRESENT_ANIM = "MedalUnpresent";
        private const string MEDAL_WON_NEW_MEDAL_PRESENT_ANIM = "TrackStatsWonNewMedalPresent";
        private const string HIDE_MEDAL_ANIM = "TrackStatsHideMedal";

        /// <summary>
        /// Category that SortByRankingCategory compares on. get_top_drivers sets it just before
        /// sorting, because a sort comparison cannot take an extra argument.
        /// </summary>
        private DriverRankingCategory m_driver_ranking_cat = DriverRankingCategory.DRC_SPEEDWAY;
        /// <summary>
        /// Whether the last event shown by SetEventDisplay had a trophy. A change between calls
        /// decides whether the medal present or unpresent animation plays.
        /// </summary>
        private bool m_previous_track_had_trophy;
        /// <summary>
        /// False until SetEventDisplay has shown its first event, so the first medal animation
        /// jumps straight to its end instead of playing visibly.
        /// </summary>
        private bool m_first_time_anim_played;

        /// <summary>
        /// Hashed once so Animator.Play can take the int state id on each image change instead of
        /// hashing the name again.
        /// </summary>
        private int zoom_track_anim = Animator.StringToHash("TrackImagePresenter_Zoom");

        private void update_text(UpdateTextParams text_params)
        {
            text_params.txt.text = text_params.txtVal;
        }

        private void ShowButtonPrompts(bool show)
        {
            m_button_prompt_controller.SetActive(show);
        }

        /// <summary>
        /// The menu stores each track id as its element's payload, which make_data_element sets.
        /// </summary>
        private TrackId GetSelectedTrackId()
        {
            return m_track_menu.GetSelectedPayload<TrackId>();
        }

        /// <summary>
        /// Reads the bool of the selected menu data element, which SetTrackButtons creates with
        /// each track's locked flag.
        /// </summary>
        private bool GetSelectedTrackIsLocked()
        {
            return m_track_menu.GetDataElement(m_track_menu.GetCurrentSelectedID()).GetBool();
        }

        /// <summary>
        /// Yields until the races box finishes counting, so a handler yielding on DoAction waits
        /// for the whole count-up.
        /// </summary>
        private IEnumerator CountUpRaces(CountUpParams count_races_params)
        {
            yield return m_races_box.CountUp(count_races_params.fromCount, count_races_params.toCount, m_anim_system, true);
        }

        private IEnumerator CountUpWins(CountUpParams count_wins_params)
        {
            yield return m_wins_box.CountUp(count_wins_params.fromCount, count_wins_params.toCount, m_anim_system, false);
        }

        /// <summary>
        /// The store prompt shows only for a locked track on a platform with a marketplace, and
        /// accept shows only for an unlocked track, so a locked track without a marketplace shows
        /// neither.
        /// </summary>
        private void update_button_prompts()
        {
            bool is_locked = GetSelectedTrackIsLocked();
            bool show_marketplace = is_locked && CommonPlatformUtils.PlatformHasMarketplace();
            m_store_button.gameObject.SetActive(show_marketplace);
            m_accept_button.gameObject.SetActive(!is_locked);
        }

        /// <summary>
        /// The prompts follow the selection, so they are refreshed after each move.
        /// </summary>
        private void SelectUp()
        {
            m_track_menu.SelectUp();
            update_button_prompts();
        }

        private void SelectDown()
        {
            m_track_menu.SelectDown();
            update_button_prompts();
        }

        /// <summary>
        /// Orders lower rank values first and breaks ties by last name, so two drivers both ranked
        /// 2 are ordered by their last names. It reads m_driver_ranking_cat, so that field must be
        /// set before List.Sort calls this.
        /// </summary>
        public int SortByRankingCategory(IPersona a, IPersona b)
        {
            int ret = a.aiSkill.GetRank(m_driver_ranking_cat) - b.aiSkill.GetRank(m_driver_ranking_cat);

            if (ret != 0)
            {
                return ret;
            }

            return String.Compare(a.lastName, b.lastName);
        }

        /// <summary>
        /// Builds a five-line numbered list of the best-ranked unlocked personas in the given
        /// category. Each line starts with the style supplier's number font markup, then the
        /// position, then the text font markup and the full name, for example "1 First Last"
        /// followed by a newline.
        /// </summary>
        private string get_top_drivers(DriverRankingCategory ranking_category)
        {
            m_driver_ranking_cat = ranking_category;

            IPersonaList perList = GameDataManager.GetLeagueData().personaList;

            List<IPersona> unlocked_list = PersonaUtil.FilterLockedPersonas(perList);
            unlocked_list.Sort(SortByRankingCategory);

            string formatted_text = string.Empty;
            for (int i = 0; i < 5; i++)
            {
                formatted_text += MachStyleSupplier.numberedListNumberFont + (i + 1).ToString() + " ";
                formatted_text += MachStyleSupplier.numberedListTextFont + unlocked_list[i].firstName + " " + unlocked_list[i].lastName + "\n";
            }

            return formatted_text;
        }

        /// <summary>
        /// Redraws the event panel for one event, and a null eventInfo hides the whole panel. The
        /// animateNewEvent flag goes to each cross-fade and count box, so a selection change can
        /// animate while the first display is set directly.
        /// </summary>
        private void SetEventDisplay(EventDisplayParams event_display_params)
        {
            //Disable the 'new event' available indicator
            m_cycle_event_display.gameObject.SetActive(false);

            if (event_display_params.eventInfo == null)
            {
                m_track_display.SetActive(false);
            }
            else
            {
                m_track_display.SetActive(true);

                m_races_box.SetCount(event_display_params.raceCount, "race", event_display_params.animateNewEvent);
                m_wins_box.SetCount(event_display_params.winCount, "win", event_display_params.animateNewEvent);

                m_track_name.SetNewText(event_display_params.eventInfo.track.fullName, event_display_params.animateNewEvent);
                m_track_logo.SetNewImage(event_display_params.eventInfo.track.logoTexture, event_display_params.animateNewEvent);

                LeagueType cur_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;

                // The lap count comes from the race length setting's lap table for this event,
                // using its aMain value.
                TrackSettingsConfig.RaceLengthInfo track_length_info = TrackSettingsConfig.GetRaceLengthInfo(GSProxy.gameState.GetTrackSettingsData().raceLength);
                int track_length = track_length_info.GetLapCountForEvent(event_display_params.eventInfo).aMain;
                m_track_info.SetData(
                    event_display_params.eventInfo.track.trackMapData.GetSprite(),
                    event_display_params.eventInfo.track.location,
                    event_display_params.eventInfo.track.trackLength,
                    track_length,
                    event_display_params.eventInfo.track.trackBankingType,
                    0,
                    event_display_params.eventInfo.timeOfDay,
                    cur_league,
                    event_display_params.eventInfo.track.IsRecommendedForLeague(cur_league));

                // Player 0's record, the one the handler's count-up cache holds.
                TrackRecord tr = GSProxy.playerState.GetTrackRecord(cur_league, event_display_params.eventInfo.track.id, 0);
                // Adding one makes zero mean no wins, so only a HighestWinLevelRecorded result of
                // zero or more counts as a win. For example a highest level of 2 gives 3.
                int win_level = tr.HighestWinLevelRecorded() + 1;

                bool player_won_at_least_once = win_level > 0;

                // The cast binds to win_level, and subtracting one from the enum gives back the
                // highest recorded level, so a win_level of 3 reads the AIFactorType 2 entry.
                m_trophy_level_text.SetNewText(player_won_at_least_once ? TrackSettingsConfig.GetAIFactorInfo((TrackSettingsConfig.AIFactorType)win_level - 1).displayText : "None", event_display_params.animateNewEvent);
                m_trophy_level_graphic.SetNewImage(player_won_at_least_once ? m_trophy_levels.GetMaxWinTrophy() : m_trophy_levels.GetHaveNotRacedTrophy(), event_display_params.animateNewEvent);

                // Only a change from the previous track's trophy state animates. Moving between
                // two tracks that both have a trophy, or that both lack one, plays nothing.
                if (player_won_at_least_once && !m_previous_track_had_trophy)
                {
                    // Player has a new medal
                    DORNEMEXAnimator medal_anim = new DORNEMEXAnimator(m_track_stats_anim, MEDAL_PRESENT_ANIM, IS_NOT_LOOPING);
                    m_anim_system.PlayDecoration(medal_anim);

                    // On the first display the animation is pushed to its end, so the medal starts
                    // in its final state without a visible transition.
                    if (!m_first_time_anim_played)
                    {
                        medal_anim.SkipToEnd();
                    }
                }
                else if (!player_won_at_least_once && m_previous_track_had_trophy)
                {
                    // Player has fewer medals
                    DORNEMEXAnimator medal_anim = new DORNEMEXAnimator(m_track_stats_anim, MEDAL_UNPRESENT_ANIM, false);
                    m_anim_system.PlayDecoration(medal_anim);

                    if (!m_first_time_anim_played)
                    {
                        medal_anim.SkipToEnd();
                    }
                }

                // Stored after the comparison so that the next call compares against this track.
                m_previous_track_had_trophy = player_won_at_least_once;

                // Track image determined by both the track image and time of day.
                Sprite track_image = MachStyleSupplier.GetTrackSelectionPicture(event_display_params.eventInfo.track.id, event_display_params.eventInfo.timeOfDay);
                if (m_track_screenshot.SetNewImage(track_image, event_display_params.animateNewEvent))
                { // There was an image change. Zoom the next image, but from the position of the old.
                    // The outgoing animator picks up at the normalized time the new-image animator
                    // had reached, and the new one restarts at zero, so the fading picture keeps
                    // zooming without a jump.
                    m_old_track_image_anim.Play(zoom_track_anim, 0, m_new_track_image_anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
                    m_new_track_image_anim.Play(zoom_track_anim, 0, 0);
                }

                // Set on every displayed event, so only the first display in the screen's life
                // skips the medal animations.
                m_first_time_anim_played = true;
            }
        }

        /// <summary>
        /// The track id becomes the element's payload, which GetSelectedTrackId reads back. The
        /// label is passed twice to the element's constructor.
        /// </summary>
        private TrackSelectDataElement make_data_element(TrackId payload, string label, string rname, bool locked)
        {
            TrackSelectDataElement dataElem = new TrackSelectDataElement(label, label, rname, locked);
            dataElem.SetPayload(payload);
            return dataElem;
        }

        /// <summary>
        /// Sorts alphabetically by label with every asterisk removed, so a marked label such as
        /// "*Beta" sorts as "Beta".
        /// </summary>
        private int track_button_data_sort_fn(IMachMenuButtonDisplayable a, IMachMenuButtonDisplayable b)
        {
            string a_name = a.GetLabel().Replace("*", string.Empty);
            string b_name = b.GetLabel().Replace("*", string.Empty);
            return String.Compare(a_name, b_name);
        }

        private void ShowCompetitionButton(bool show)
        {
            m_competition_button.gameObject.SetActive(show);
        }

        /// <summary>
        /// Plays the hide animation so the medal area is empty before ShowNewMedalWon presents it.
        /// </summary>
        private void HideMedal()
        {
            DORNEMEXAnimator hide_medal_anim = new DORNEMEXAnimator(m_track_stats_anim, HIDE_MEDAL_ANIM, IS_NOT_LOOPING);
            m_anim_system.PlayDecoration(hide_medal_anim);
        }

        /// <summary>
        /// The handler waits on this through DoAction, so the later count-ups begin only after the
        /// new-medal animation.
        /// </summary>
        private IEnumerator ShowNewMedalWon()
        {
            DORNEMEXAnimator medal_anim = new DORNEMEXAnimator(m_track_stats_anim, MEDAL_WON_NEW_MEDAL_PRESENT_ANIM, IS_NOT_LOOPING);
            yield return m_anim_system.PlayTransition(medal_anim, needs_back_inout_trans: false);
        }

        /// <summary>
        /// Dims the track menu to half opacity while the handler plays the post-race count-ups.
        /// ShowTrackButtons and SetTrackButtons restore full opacity.
        /// </summary>
        private void HideTrackButtons()
        {
            m_track_menu.GetComponent<CanvasGroup>().alpha = 0.5f;
        }

        private void ShowTrackButtons()
        {
            m_track_menu.GetComponent<CanvasGroup>().alpha = 1;
        }

        /// <summary>
        /// Builds one menu element per track, sorts the elements by name and selects the track the
        /// handler asked for.
        /// </summary>
        private void SetTrackButtons(TrackButtonCreationParams tbcParams)
        {
            List<TrackSelectDataElement> track_button_data = new List<TrackSelectDataElement>(tbcParams.tlist.Count);

            m_track_menu.GetComponent<CanvasGroup>().alpha = 1;

            string track_select_id = null;
            for (int i = 0; i < tbcParams.tlist.Count; i++)
            {
                ITrackInfo track_info = tbcParams.tlist[i].trackInfo;

                string info = String.Empty;

                // Outside release builds the resource id is shown as extra text on each button.
                if(!Policy.IsReleaseBuild())
                {
                    info = track_info.resourceId;
                }

                // Count the number of events that are still locked for this track
                // so that we can determine if the track should be 'locked' or not.
                int purchased_events_for_track = 0;
                // Counts the track's events that EventUtil reports as not unlocked.
                for (int j = 0; j < tbcParams.tlist[i].eventIds.Count; j++)
                {
                    EventId event_id = tbcParams.tlist[i].eventIds[j];
                    if (!EventUtil.IsEventUnlocked(event_id))
                    {
                        purchased_events_for_track++;
                    }
                }

                // A track is locked only when every one of its events is, so 3 of 3 locked gives
                // true and 2 of 3 gives false. A track with no events counts as locked, since 0 >=
                // 0.
                bool is_locked = purchased_events_for_track >= tbcParams.tlist[i].eventIds.Count;

                track_button_data.Add(make_data_element(track_info.id, track_info.trackName, info, is_locked));
                // The id is taken before sorting through index i, which works because elements
                // were added in tlist order. The sort moves elements but keeps their ids.
                if (tbcParams.tlist[i].trackInfo.id == tbcParams.selectedTrack)
                {
                    track_select_id = track_button_data[i].GetId();
                }
            }

            track_button_data.Sort(track_button_data_sort_fn);

            // When no track matches, the first button after sorting, which is the alphabetically
            // first track, is selected.
            if (track_select_id == null)
            {
                track_select_id = track_button_data[0].GetId();
            }

            // Prompts are refreshed after Initialize because they depend on the selected track's
            // locked flag.
            m_track_menu.Initialize(track_button_data, m_visual_elements, track_select_id, m_anim_system);
            update_button_prompts();
        }

        /// <summary>
        /// Each string here must match the name the handler sends. RegisterAction entries are
        /// coroutines the handler can yield on, RegisterImmediateAction entries run at once, and
        /// RegisterRequest entries return a value through GetValue.
        /// </summary>
        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterAction("OnInteract", m_track_menu.Interact);

            m_msg_handler_registry.RegisterImmediateAction<TrackButtonCreationParams>("SetTrackButtons", SetTrackButtons);
            m_msg_handler_registry.RegisterImmediateAction("HideMedal", HideMedal);
            m_msg_handler_registry.RegisterAction("ShowNewMedalWon", ShowNewMedalWon);
            m_msg_handler_registry.RegisterImmediateAction("HideTrackButtons", HideTrackButtons);
            m_msg_handler_registry.RegisterImmediateAction("ShowTrackButtons", ShowTrackButtons);

            m_msg_handler_registry.RegisterRequest<TrackId>("GetSelectedTrackId", () => GetSelectedTrackId());
            m_msg_handler_registry.RegisterRequest<bool>("GetSelectedTrackIsLocked", () => GetSelectedTrackIsLocked());

            m_msg_handler_registry.RegisterImmediateAction<EventDisplayParams>("SetEventDisplay", SetEventDisplay);
            m_msg_handler_registry.RegisterAction<CountUpParams>("CountUpRaces", CountUpRaces);
            m_msg_handler_registry.RegisterAction<CountUpParams>("CountUpWins", CountUpWins);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", SelectUp);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", SelectDown);

            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowSplitScreen", show_split_screen_displays);
            m_msg_handler_registry.RegisterImmediateAction<int>("SetPlayerNumber", set_split_screen_title);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowButtonPrompts", ShowButtonPrompts);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowCompetitionButton", ShowCompetitionButton);
        }

        /// <summary>
        /// Changes only the settings prompt text. True labels the prompt for split screen settings.
        /// </summary>
        private void show_split_screen_displays(bool is_visible)
        {
            m_settings_button.SetButtonPromptText(is_visible ? "Split Screen Settings" : "Quick Race Settings");
        }

        /// <summary>
        /// player_idx is zero-based, so index 1 shows "Player 2".
        /// </summary>
        private void set_split_screen_title(int player_idx)
        {
            m_title.text = "Track Selection - Player " + (player_idx + 1) + " Chooses";
        }
    }
}
