/*
 * Runs the track selection flow. It builds the track list from the event list, sends the list to
 * the screen, and then reads player input each frame until a choice is made. Every screen change
 * goes through named messages on m_screen: immediate ones for instant updates, and DoAction ones
 * that it waits on. After a race it replays the result by dimming the track buttons, perhaps
 * presenting a new medal, counting wins and then races up from the cached track record, and
 * clearing that cache at the end. In split screen it first makes sure the choosing player has a
 * controller. The chosen event and the next state leave through a Common_MachTrackSelectionReturn.
 */
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Input;
using DORNEMEX.Types;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Screens.Common_MachTrackSelection
{
    /// <summary>
    /// Start and end values for a count-up. The handler sets toCount to fromCount plus the race's
    /// increase.
    /// </summary>
    public struct CountUpParams
    {
        public CountUpParams(int from_count, int to_count)
        {
            fromCount = from_count;
            toCount = to_count;
        }

        public int fromCount;
        public int toCount;
    }

    public class Common_MachTrackSelectionHandler : AMachScreenHandler<Common_MachTrackSelectionReturn>
    {
        /// <summary>
        /// mach_update loops while the state is UPDATE. Any code that sets EXIT ends the loop at
        /// its next check.
        /// </summary>
        private enum UpdateState
        {
            UPDATE = 0
            , EXIT
        };

        /// <summary>
        /// One entry per track, holding its events and current event index. mach_transition_on
        /// rebuilds it, and find_and_display_event and find_event read it.
        /// </summary>
        private List<TrackSelectionInfo> m_track_list = new List<TrackSelectionInfo>();

        /// <summary>
        /// Non-null when the screen opens after a race, which switches mach_transition_on to the
        /// post-race path.
        /// </summary>
        private RaceResultsHandler m_race_return;
        private UpdateState m_update_state;
        private bool m_is_split_screen;
        /// <summary>
        /// Zero-based index of the player who chooses in split screen.
        /// </summary>
        private int m_player_idx;

        public Common_MachTrackSelectionHandler()
            : base(typeof(Common_MachTrackSelection).ToString(), HandlerAction.HA_PRESENT) { }

        public Common_MachTrackSelectionHandler(RaceResultsHandler race_return)
            : base(typeof(Common_MachTrackSelection).ToString(), HandlerAction.HA_PRESENT)
        {
            m_race_return = race_return;
        }

        public Common_MachTrackSelectionHandler(bool is_split_screen)
            : base(typeof(Common_MachTrackSelection).ToString(), HandlerAction.HA_PRESENT)
        {
            m_is_split_screen = is_split_screen;
        }


        public Common_MachTrackSelectionHandler(RaceResultsHandler race_return, bool is_split_screen, int player_idx)
            : base(typeof(Common_MachTrackSelection).ToString(), HandlerAction.HA_PRESENT)
        {
            m_race_return = race_return;
            m_is_split_screen = is_split_screen;
            m_player_idx = player_idx;
        }

        private static TrackRecord get_current_track_record(TrackId track_id)
        {
            LeagueType cur_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            // Player 0's record, as GSProxy caches it for the count-up.
            return GSProxy.playerState.GetTrackRecord(cur_league, track_id, 0);
        }

        /// <summary>
        /// A cached record is preferred over the live one. The post-race count-ups start from its
        /// wins and races, so it must be read before ClearCacheWinsAtCurrentTrack.
        /// </summary>
        private static TrackRecord get_cached_or_current_track_record(TrackId track_id)
        {
            TrackRecord cache = GSProxy.GetCachedTrackRecord();
            if (cache != null)
            {
                return cache;
            }
            return get_current_track_record(track_id);
        }

        /// <summary>
        /// True when the live record has more win badges than the cached one, for example 2 live
        /// against 1 cached.
        /// </summary>
        private bool should_show_win_badge_popup()
        {
            int curr_track_final_won_count = get_cached_or_current_track_record(m_race_return.TrackId).win_badge_count;
            int next_track_won_count = get_current_track_record(m_race_return.TrackId).win_badge_count;
            return (curr_track_final_won_count < next_track_won_count);
        }

        /// <summary>
        /// Sets the competition prompt's visibility and the settings prompt text before the screen
        /// transitions on.
        /// </summary>
        protected override void mach_init()
        {
            base.mach_init();

            m_screen.DoImmediateAction("ShowCompetitionButton", CompetitionMode.IsCompetitionButtonAllowed());
            m_screen.DoImmediateAction("ShowSplitScreen", m_is_split_screen);
        }

        override protected IEnumerator mach_transition_on()
        {
            // Defaults to the first track, and after a race the raced track is preselected
            // instead.
            ITrackList track_list = GSProxy.gameState.GetGameDataProvider().trackList;
            TrackId starting_track = track_list[0].id;

            if (m_race_return != null)
            {
                starting_track = m_race_return.TrackId;
            }

            TrackId track_id = starting_track;
            m_track_list = TrackSelectionInfo.ConstructTrackList(GSProxy.gameState.GetGameDataProvider().eventList);
            // Start at the last race we were at. Or from the start
            TrackButtonCreationParams tbc = new TrackButtonCreationParams(m_track_list, starting_track);

            if(m_is_split_screen)
            {
                m_screen.DoImmediateAction("SetPlayerNumber", m_player_idx);

                // A player without a primary device is asked to assign one. Declining stores a
                // BACK return and sets EXIT, so the screen still transitions on but mach_update's
                // loop ends at once.
                IPlayerControls pc = InputSys.Global().GetPlayerControls(m_player_idx);
                if(!pc.HasPrimaryDevice())
                {
                    MachPopup_ControllerAssignmentHandler controllerPopup = new MachPopup_ControllerAssignmentHandler(HandlerAction.HA_PRESENT, m_player_idx);
                    yield return MachUIWindowManager.DoScreen(controllerPopup);

                    MachUIWindowManager.SetFocusPlayer(m_player_idx);
                    // Let all input system promises resolve before we continue on..
                    yield return null;

                    if(!controllerPopup.GetReturnValue().accept)
                    {
                        Common_MachTrackSelectionReturn bypass_ret = new Common_MachTrackSelectionReturn(HandlerAction.HA_ACCEPT);
                        bypass_ret.next_state = Common_MachTrackSelectionReturn.STATE.BACK;
                        SetReturnValue(bypass_ret);
                        m_update_state = UpdateState.EXIT;
                    }
                }
                else
                {
                    // Clears button hits so that a press made before this screen opened is not
                    // read as a selection.
                    pc.ClearButtonHits();
                    MachUIWindowManager.SetFocusPlayer(m_player_idx);
                }
            }

            // The buttons must exist before find_and_display_event, which may read the selected
            // track id from the menu.
            m_screen.DoImmediateAction("SetTrackButtons", tbc);

            if (m_race_return != null)
            {
                // Prompts stay hidden during the post-race presentation and are shown again at its
                // end.
                m_screen.DoImmediateAction("ShowButtonPrompts", false);

                if (!m_is_split_screen)
                {
                    PlayerRaceResult pr = m_race_return.GetPlayerResult();
                    
                    // Buttons are dimmed only when the race changed the rating, the races or the
                    // wins.
                    bool need_to_hide_track_buttons = (
                        (pr.GetRatingIncrease() > 0) ||
                        (pr.GetRacesIncrease() > 0) ||
                        (pr.GetWinsIncrease() > 0)
                    );

                    bool needs_to_show_new_medal = false;
                    track_id = m_race_return.TrackId;
                    TrackRecord track_record = get_cached_or_current_track_record(track_id);

                    if (need_to_hide_track_buttons)
                    {
                        m_screen.DoImmediateAction("HideTrackButtons");
                    }

                    // This is to make sure the 'RACE AGAIN' button starts out at the track they just raced at.
                    find_and_display_event(false, false, m_race_return.EventId);

                    TrackSettings.Data tsd = GSProxy.gameState.GetTrackSettingsData();
                    // Without track settings the level counts as CUSTOM. The check below then only
                    // passes if CUSTOM orders at or below MAX_TROPHY_CATEGORY.
                    TrackSettingsConfig.AIFactorType aiFactor = tsd != null ? TrackSettingsConfig.GetTrophyDifficultyLevel(tsd.aiFactor, tsd.custom_ai) : TrackSettingsConfig.AIFactorType.CUSTOM;

                    // A new medal needs this race's wins to equal every win the record holds at
                    // this difficulty, and no wins at any harder difficulty up to
                    // MAX_TROPHY_CATEGORY. Example: aiFactor 1, one win this race,
                    // per_difficulty[1].wins of 1 and zero wins above gives a new medal, while a
                    // win recorded at level 2 suppresses it.
                    if(aiFactor <= TrackSettingsConfig.AIFactorType.MAX_TROPHY_CATEGORY && pr.GetWinsIncrease() > 0 && pr.GetWinsIncrease() == track_record.per_difficulty[(int)aiFactor].wins)
                    {
                        bool player_has_beaten_higher_difficulty = false;
                        for (int i = (int)(aiFactor + 1);i <= (int)TrackSettingsConfig.AIFactorType.MAX_TROPHY_CATEGORY;++i)
                        {
                            if(track_record.per_difficulty[i].wins > 0)
                            {
                                player_has_beaten_higher_difficulty = true;
                            }
                        }

                        if (!player_has_beaten_higher_difficulty)
                        {
                            needs_to_show_new_medal = true;
                            // Hidden before TransitionOn so the medal is absent when the screen
                            // appears and ShowNewMedalWon can then present it.
                            m_screen.DoImmediateAction("HideMedal");
                        }
                    }

                    // Each DoAction is yielded, so the transition, the medal, the wins count-up
                    // and the races count-up run one after another in that order.
                    yield return m_screen.DoAction("TransitionOn");

                    if (needs_to_show_new_medal)
                    {
                        yield return m_screen.DoAction("ShowNewMedalWon");
                    }

                    // Increment 'wins here'
                    if (pr.GetWinsIncrease() > 0)
                    {
                        // Counts from the record's wins to that value plus this race's increase,
                        // so 4 wins and an increase of 1 count from 4 to 5.
                        int from_wins = track_record.wins;
                        int to_wins = from_wins + pr.GetWinsIncrease();
                        yield return m_screen.DoAction("CountUpWins", new CountUpParams(from_wins, to_wins));
                    }

                    // Increment 'races here'
                    if (pr.GetRacesIncrease() > 0)
                    {
                        int from_races = track_record.races;
                        int to_races = from_races + pr.GetRacesIncrease();
                        yield return m_screen.DoAction("CountUpRaces", new CountUpParams(from_races, to_races));
                    }

                    if (need_to_hide_track_buttons)
                    {
                        m_screen.DoImmediateAction("ShowTrackButtons");
                    }

                    // Cleared only after both count-ups have read the cached record.
                    GSProxy.ClearCacheWinsAtCurrentTrack();
                }
                else
                {
                    // In split screen the cache is cleared before display, so the panel shows the
                    // live record and no count-up plays.
                    GSProxy.ClearCacheWinsAtCurrentTrack();

                    find_and_display_event(false, false, m_race_return.EventId);
                    yield return m_screen.DoAction("TransitionOn");

                    string player_designation = (m_player_idx + 1).ToString();
                    // Announces the choosing player with a one-based number, so index 0 shows
                    // "Player 1's Choice".
                    MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_PRESENT
                        , "Player " + player_designation + "'s Choice"
                        , "Player " + player_designation + " gets to choose the next race."
                        , true);

                    yield return MachUIWindowManager.DoScreen(popup);
                }

                m_screen.DoImmediateAction("ShowButtonPrompts", true);
            }

            else
            {
                // Without a race return, the panel shows the menu's selected track, which
                // SetTrackButtons set from starting_track.
                find_and_display_event(false, false, null);
                yield return m_screen.DoAction("TransitionOn");
            }
        }

        override protected IEnumerator mach_transition_off()
        {
            MUI_ScreenFader m_fader = BaseMonoSingleton<UI_Attach, UI_Attach>.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();

            Common_MachTrackSelectionReturn ret = GetReturnValue();

            // Only ACCEPT and COMPETITION push the pre-race fade. After the base transition
            // finishes, the coroutine waits frame by frame until the fader reports faded in.
            bool should_fade = Common_MachTrackSelectionReturn.IsGoingToRace(ret.next_state);
            if (should_fade)
            {
                m_fader.PushFader("PreRace_Fade");
            }

            // Do not wait for next screen at this point.
            // The next screen handler will wait for this screen to fully finish before proceeding.
            yield return base.mach_transition_off();

            if (should_fade)
            {
                while (!m_fader.IsFadedIn())
                {
                    yield return null;
                }
            }
        }

        override protected IEnumerator mach_update()
        {
            // Polls input once per pass and yields null at the end of each pass, so one pass runs
            // per frame.
            while (m_update_state != UpdateState.EXIT)
            {
                bool did_yield = false;
                switch (m_update_state)
                {
                    case UpdateState.UPDATE:
                        {
                            // Accept and start share one branch. On a locked track they lead to
                            // the store only when the platform has a marketplace, and otherwise
                            // the press does nothing.
                            if (m_input_state.ACCEPT_BTN || m_input_state.START)
                            {
                                if (m_screen.GetValue<bool>("GetSelectedTrackIsLocked"))
                                {
                                    if (CommonPlatformUtils.PlatformHasMarketplace())
                                    {
                                        Common_MachTrackSelectionReturn ret = new Common_MachTrackSelectionReturn(HandlerAction.HA_ACCEPT);
                                        ret.eventID = find_event(m_screen.GetValue<TrackId>("GetSelectedTrackId"));
                                        ret.next_state = Common_MachTrackSelectionReturn.STATE.GOTO_STORE;
                                        SetReturnValue(ret);
                                        m_update_state = UpdateState.EXIT;
                                    }
                                }
                                else
                                {
                                    // Accept proceeds at once. Start proceeds only through the
                                    // competition popup, so when competition is not allowed a
                                    // start press alone does nothing.
                                    bool proceed = m_input_state.ACCEPT_BTN;

                                    if (m_input_state.START && CompetitionMode.IsCompetitionButtonAllowed())
                                    {
                                        string title = "Race in Competition Mode?";
                                        string body = "Competition Mode is designed to create a specific experience for the most skilled players. Many of your settings will be overridden to present you with the ultimate challenge.\n\nAre you sure you want to race in Competition Mode?";
                                        MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_ACCEPT, title, body, "Race", "Cancel", true);
                                        yield return MachUIWindowManager.DoScreen(popup);
                                        proceed = popup.retval.Accepted();
                                    }

                                    if (proceed)
                                    {
                                        Common_MachTrackSelectionReturn ret = new Common_MachTrackSelectionReturn(HandlerAction.HA_ACCEPT);
                                        ret.eventID = find_event(m_screen.GetValue<TrackId>("GetSelectedTrackId"));
                                        // Accept gives ACCEPT, and start without accept gives
                                        // COMPETITION.
                                        ret.next_state = m_input_state.ACCEPT_BTN
                                            ? Common_MachTrackSelectionReturn.STATE.ACCEPT
                                            : Common_MachTrackSelectionReturn.STATE.COMPETITION;

                                        SetReturnValue(ret);
                                        m_update_state = UpdateState.EXIT;
                                        m_trans_off_waits_for_next_screen = false; // close track select window as early as possible
                                    }
                                }

                            }
                            else if (m_input_state.ALT1_BTN)
                            {
                                // nothing for now
                            }
                            else if (m_input_state.ALT2_BTN)
                            {
                                // The second alternate button leaves for the options with
                                // HA_OPTION.
                                Common_MachTrackSelectionReturn ret = new Common_MachTrackSelectionReturn(HandlerAction.HA_OPTION);
                                ret.next_state = Common_MachTrackSelectionReturn.STATE.OPTIONS;
                                SetReturnValue(ret);
                                m_update_state = UpdateState.EXIT;
                            }
                            else if (m_input_state.CANCEL_BTN)
                            {
                                Common_MachTrackSelectionReturn ret = new Common_MachTrackSelectionReturn(HandlerAction.HA_BACK_ALT);
                                ret.next_state = Common_MachTrackSelectionReturn.STATE.BACK;
                                SetReturnValue(ret);
                                m_update_state = UpdateState.EXIT;
                            }
                            else if (m_input_state.UP)
                            {
                                // The selection must move before find_and_display_event, which
                                // reads the newly selected track id from the screen. True animates
                                // the change.
                                m_screen.DoImmediateAction("SelectUp");
                                find_and_display_event(false, true);
                            }
                            else if (m_input_state.DOWN)
                            {
                                m_screen.DoImmediateAction("SelectDown");
                                find_and_display_event(false, true);
                            }

                            break;
                        }
                }

                if (!did_yield)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Returns a new HA_EXIT value whose next_state keeps its BACK default.
        /// </summary>
        public override Common_MachTrackSelectionReturn GetExitValue()
        {
            return new Common_MachTrackSelectionReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// Shows one track's current event. With previous_event, the track comes from that event
        /// and the track's entry is set to it, and otherwise the menu's selection decides.
        /// event_increment cycles to the track's next event and plays the option sound. If no entry
        /// matches, the params from the parameterless constructor are sent.
        /// </summary>
        private void find_and_display_event(bool event_increment, bool animate_new_event, EventId previous_event = null)
        {
            TrackId track_id = (previous_event != null) ? EventListUtil.GetEventInfo(previous_event).track.id : m_screen.GetValue<TrackId>("GetSelectedTrackId");

            EventDisplayParams event_display_params = new EventDisplayParams();

            for (int i = 0; i < m_track_list.Count; ++i)
            {
                if (m_track_list[i].trackInfo.id == track_id)
                {
                    if (event_increment)
                    {
                        m_track_list[i].IncrementIndex();
                        play_sound(HandlerAction.HA_OPTION);
                    }

                    TrackRecord track_record = get_cached_or_current_track_record(m_track_list[i].trackInfo.id);

                    if (previous_event != null)
                    {
                        m_track_list[i].SetEvent(previous_event);
                    }

                    EventId event_id = m_track_list[i].GetEvent();

                    // The second value is whether the track has more than one accessible event.
                    event_display_params = new EventDisplayParams
                    (
                        EventListUtil.GetEventInfo(event_id),
                        m_track_list[i].GetAccessibleEventCount() > 1,
                        track_record.rating,
                        track_record.races,
                        track_record.wins,
                        animate_new_event
                    );
                    break;
                }
            }
            m_screen.DoImmediateAction("SetEventDisplay", event_display_params);
        }

        /// <summary>
        /// Returns the current event of the matching track's entry, or null when no entry has that
        /// id.
        /// </summary>
        private EventId find_event(TrackId track_id)
        {
            EventId ret = null;
            for (int i = 0; i < m_track_list.Count; ++i)
            {
                if (m_track_list[i].trackInfo.id == track_id)
                {
                    ret = m_track_list[i].GetEvent();
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// True only for a CUSTOM AI factor with custom_ai of 105 or more.
        /// </summary>
        private bool competition_button_allowed()
        {
            TrackSettings.Data tsd = GSProxy.gameState.GetTrackSettingsData();
            return (tsd.aiFactor == TrackSettingsConfig.AIFactorType.CUSTOM && tsd.custom_ai >= 105);
        }
    }
}
