/*
 * Drives the career overview tab through one event cycle as a coroutine state machine. mach_update
 * turns the career progress state into a starting EventState and then loops. Popup states show a
 * modal screen and choose the next state, READY states draw the main display and controls, and
 * WAITING states poll input once per frame. Player choices are reported by setting a
 * Career_TabRootReturn value. The fields cache the calendar week and track popups, series changes
 * and control animation, which the overrides report to the base handler.
 */
using UnityEngine;
using System.Collections.Generic;
using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;
using DORNEMEX.UI.Screens.Popups;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Screens.Career_TabRoot;
using DORNEMEX.UI.Screens.Popups.Career_HotSeatSummary_Popup;
using DORNEMEX.UI.Screens.Popups.Career_RaceSummary_Popup;
using DORNEMEX.UI.Screens.Popups.Career_CheckingOffer_Popup;
using DORNEMEX.UI.Screens.Popups.Career_HotSeatInfo_Popup;
using DORNEMEX.UI.Screens.Popups.Career_IncentiveComplete_Popup;
using DORNEMEX.UI.Screens.Popups.Career_IncentiveSelection_Popup;
using DORNEMEX.UI.Screens.Championship_SeasonScheduleUpdate;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.AudioSystem;
using DORNEMEX.UI.Attach;
using System.Collections;

namespace DORNEMEX.UI.Screens.Career_Event
{
    /// <summary>
    /// Screen handler that returns Career_TabRootReturn. Most outcomes are reported through
    /// SetReturnValue while the loop keeps running. Only the post-season and cancel paths, or an
    /// unhandled career state at the start, also end the loop through EXIT.
    /// </summary>
    public class Career_EventHandler : AMachScreenHandler<Career_TabRootReturn>
    {
        /// <summary>
        /// Calendar snapshot filled by update_calendar_info: the week number, the day within the
        /// week and the upcoming week's schedule. The schedule popup and the main display read
        /// these cached values instead of querying career progress again.
        /// </summary>
        int m_current_week_count;
        DayOfWeek m_current_day;
        List<CalendarDay> m_current_week;

        /// <summary>
        /// States of the mach_update loop. PRE_SEASON, POST_EVENT, PRE_EVENT and READY_TO_RACE are
        /// the entry points calc_event_state can pick, and EXIT ends the loop. INVALID is the
        /// starting last_state and the result calc_next_state_from_transition_state gives for any
        /// state it has no rule for.
        /// </summary>
        enum EventState
        {
            PRE_SEASON,
            POST_EVENT,
            PRE_EVENT,
            READY_TO_DO_WORK,
            WAITING_TO_DO_WORK,
            READY_TO_CHOOSE_CAR,
            WAITING_TO_CHOOSE_CAR,
            READY_TO_RACE,
            WAITING_TO_RACE,
            SIM_RACE,
            WAITING_TO_SIM_PREP,
            WAITING_TO_SIM,
            SIM_RESULT,
            SIM_RESULT_ACCEPTANCE,
            HOT_SEAT_OFFER,
            HOT_SEAT_RESULT,
            INCENTIVE_COMPLETE,
            INCENTIVE_SELECTION,
            TWEET_CHECK,
            SPECIAL_OFFER,
            SPONSOR_CHECK,
            MOMENTUM,
            UPDATE_CALENDAR,
            WAITING_TO_CHECK_FOR_OFFER,
            OFFER_CHECKING,
            RACE,
            EXIT,
            INVALID
        }
        /// <summary>
        /// Set at the end of mach_init. child_screen_activated refreshes the car part and
        /// performance displays only once this is true.
        /// </summary>
        bool m_has_been_initialized = false;
        /// <summary>
        /// Returned by subscreen_popup_is_up. It is true while the event popup darkener sequence is
        /// active or while the simulate race confirmation is open.
        /// </summary>
        bool m_subscreen_popup_up = false;
        /// <summary>
        /// Returned by changes_were_made. It is set when change_series switches league or when
        /// completing an event leaves a different league current, and cancel_changes clears it.
        /// </summary>
        bool m_series_changed = false;
        /// <summary>
        /// True from the start of hide_player_controls until show_player_controls finishes;
        /// doing_network_communication returns it.
        /// </summary>
        bool m_currently_animating = false;

        /// <summary>
        /// Accept button captions, applied through SetAcceptButtonText for each state that waits on
        /// the player.
        /// </summary>
        const string WAITING_TO_SIM_TEXT = "VIEW RESULTS >";
        const string WAITING_TO_CHECK_FOR_OFFER_TEXT = "CALL TEAM FOR OFFER >";
        const string WAITING_TO_RACE_TEXT = "GO TO EVENT >";
        const string WAITING_FOR_WORK = "ASSIGN WORK >";
        const string WAITING_FOR_RESULT_ACCEPTANCE = "NEXT EVENT >";
        const string WAITING_FOR_CHASSIS_SELECTION = "SELECT CAR FOR RACE >";
        const float CLEAR_DISPLAY_DELAY = 1.0f;
        /// <summary>
        /// Key for pushing and popping the screen darkener. The HasCallInList checks mean this
        /// handler keeps at most one entry under this key.
        /// </summary>
        const string EVENT_POPUP_SEQUENCE = "Event Popup Sequence";

        /// <summary>
        /// Registers the handler under the Career_Event type's name with the given entry action.
        /// </summary>
        public Career_EventHandler( HandlerAction action_to_enter )
            : base( typeof( Career_Event ).ToString(), action_to_enter )
        {
        }

        /// <summary>
        /// Seeds the status bar before the base init runs. Starting fans and money come from the
        /// first pending result found, in the order race result, incentive result, hot seat result,
        /// and otherwise from the player's current totals. For example, a race result with fanStart
        /// 1000 and fanFinish 1200 shows 1000 here, and POST_EVENT raises it to 1200 after the
        /// summary popup.
        /// </summary>
        protected override void mach_init()
        {
            ICareerProgress state = get_career_progress();
            ICareerPlayerState player_state = state.GetCareerPlayerState();

            RaceResultDisplay rr = state.GetRaceResultDisplay();
            long fans = player_state.GetFans();
            long money = player_state.GetMoney();

            if( rr != null )
            {
                fans = rr.fanStart;
                money = rr.moneyStart;
            }
            else
            {
                IncentiveResultDisplay incentive_result = state.GetIncentiveResult();

                if( incentive_result != null )
                {
                    fans = incentive_result.fanStart;
                    money = incentive_result.moneyStart;
                }
                else
                {
                    HotSeatOfferDisplay hotSeatResult = state.GetHotSeatResult();

                    if( hotSeatResult != null )
                    {
                        fans = hotSeatResult.fanStart;
                        money = hotSeatResult.moneyStart;
                    }
                }
            }

            update_career_status( state.GetCurrentSeasonCount(), money, fans );

            // All button prompts start hidden; show_player_controls turns them on when a state
            // waits for input.
            m_screen.DoImmediateAction<ShowButtonPromptsParams>( "ShowButtonPrompts",
                                                                 new ShowButtonPromptsParams(false, false, false));

            base.mach_init();

            m_has_been_initialized = true;
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
        }

        /// <summary>
        /// Main loop. It first makes the current league match the next event's league, caches the
        /// calendar and hides the controls, then picks the start state. Each pass runs one case.
        /// Popup cases wait on their screen and go straight on to the next case, while polling
        /// cases yield null so that input is sampled once per frame and the engine gets control
        /// back.
        /// </summary>
        protected override IEnumerator mach_update()
        {
            ICareerProgress career_progress = get_career_progress();
            LeagueType desired_series = career_progress.GetLeagueTypeForNextEvent();
            if( !InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.CurrentLeagueMatches( desired_series ) )
            {
                // if not, change the league
                yield return change_series( desired_series );
            }

            update_calendar_info();

            EventState current_state;
            EventState last_state = EventState.INVALID;

            yield return hide_player_controls();
            current_state = calc_event_state();

            // The darkener is looked up once and shared by every case that starts or stops the
            // popup sequence.
            IUIAttachPoint ui_attach = BaseMonoSingleton<UI_Attach, UI_Attach>.Instance;
            var screen_darkener = ui_attach.GetScreenDarkenerAttachPoint().GetComponent<MUI_ScreenDarkener>();

            // Runs until a case sets EXIT. If calc_event_state already returned EXIT, the body
            // never runs.
            while( current_state != EventState.EXIT )
            {
                if( last_state != current_state )
                {
                    last_state = current_state;
                }

                switch( current_state )
                {
                    // Waits for career progress to finish its pre-season step, then continues to
                    // PRE_EVENT through the transition rules.
                    case EventState.PRE_SEASON:
                    {
                        yield return career_progress.NotifyPreSeasonComplete();

                        current_state = calc_next_state_from_transition_state( current_state );
                        break;
                    }

                    // A hot seat result takes priority over a race result, and only one summary
                    // popup is shown, under the darkener. The status bar then moves to that
                    // result's finish money and fans. The POST_EVENT rules then pick the next
                    // state, so a hot seat result goes on to the HOT_SEAT_RESULT popup as well,
                    // unless a sim result is present.
                    case EventState.POST_EVENT:
                    {
                        bool was_hot_seat = ( career_progress.GetHotSeatResult() != null );

                        if( was_hot_seat )
                        {
                            start_darkener_sequence( screen_darkener );

                            HotSeatOfferDisplay hsr = career_progress.GetHotSeatResult();
                            var hotSeatSummary = new Career_HotSeatSummary_PopupHandler( career_progress.GetHotSeatResult(), HandlerAction.HA_PRESENT );
                            yield return MachUIWindowManager.DoScreen( hotSeatSummary );

                            update_career_status( career_progress.GetCurrentSeasonCount(), hsr.moneyFinish, hsr.fanFinish );
                        }
                        else if( career_progress.GetRaceResultDisplay() != null )
                        {
                            start_darkener_sequence( screen_darkener );

                            RaceResultDisplay rrd = career_progress.GetRaceResultDisplay();
                            // The summary is told whether the player owns the team in the current
                            // league, through is_player_owner.
                            var raceResultSummaryHandler = new Career_RaceSummary_PopupHandler( rrd,
                                                                                                is_player_owner( InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType ),
                                                                                                HandlerAction.HA_PRESENT );
                            yield return MachUIWindowManager.DoScreen( raceResultSummaryHandler );

                            update_career_status( career_progress.GetCurrentSeasonCount(), rrd.moneyFinish, rrd.fanFinish );
                        }

                        current_state = calc_next_state_from_transition_state( current_state );
                        break;
                    }

                    case EventState.PRE_EVENT:
                    {
                        yield return hide_player_controls();

                        // Need to update series here for a player that is not in the league but
                        // is in the hot seat.  We still need to show the contract summary screen,
                        // but would need the hot seat series to show that.
                        CalendarDay today = get_current_calendar_day();
                        // Today's event league is compared with the current league, and a mismatch
                        // is switched before any display work in this case.
                        bool switched_series = ( today.eventsLeague != InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType );
                        if( switched_series )
                        {
                            yield return change_series( today.eventsLeague );
                        }

                        // Checks run in this order: pending offer, then hot seat offer, then
                        // incentive offer, otherwise READY_TO_RACE.
                        current_state = calc_next_state_from_transition_state( current_state );

                        // An offer still to check draws the background car with show_car false and
                        // the main display with show_incentive false. It then captions the accept
                        // button for calling the team and shows the controls, and the loop polls
                        // in WAITING_TO_CHECK_FOR_OFFER.
                        if( current_state == EventState.WAITING_TO_CHECK_FOR_OFFER )
                        {
                            yield return update_background_car( today.eventsLeague, false );
                            yield return set_up_main_display( should_show_main_display( current_state ), false );

                            m_screen.DoImmediateAction( "SetAcceptButtonText", WAITING_TO_CHECK_FOR_OFFER_TEXT );
                            yield return show_player_controls(false);
                        }
                        else if( current_state != EventState.HOT_SEAT_OFFER )
                        {
                            yield return update_background_car( today.eventsLeague, true );

                            if( current_state == EventState.READY_TO_RACE ||
                                current_state == EventState.READY_TO_DO_WORK ||
                                current_state == EventState.READY_TO_CHOOSE_CAR )
                            {
                                yield return set_up_main_display( should_show_main_display( current_state ), true );
                            }
                        }

                        break;
                    }
                    // Refreshes the calendar, background car and main display, then shows the
                    // controls with the work caption. It hands off to WAITING_TO_DO_WORK, which
                    // sends the loop back to PRE_EVENT on the next pass.
                    case EventState.READY_TO_DO_WORK:
                    {
                        update_calendar_info();
                        yield return update_background_car( InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType, true );

                        yield return set_up_main_display( should_show_main_display( current_state ), true );

                        //show player buttons
                        m_screen.DoImmediateAction( "SetAcceptButtonText", WAITING_FOR_WORK );
                        yield return show_player_controls(false);

                        current_state = EventState.WAITING_TO_DO_WORK;

                        break;
                    }

                    // Same sequence as READY_TO_DO_WORK but with the car selection caption;
                    // WAITING_TO_CHOOSE_CAR then moves on to READY_TO_RACE.
                    case EventState.READY_TO_CHOOSE_CAR:
                    {
                        update_calendar_info();
                        yield return update_background_car( InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType, true );

                        yield return set_up_main_display( should_show_main_display( current_state ), true );

                        //show player buttons
                        m_screen.DoImmediateAction( "SetAcceptButtonText", WAITING_FOR_CHASSIS_SELECTION );
                        yield return show_player_controls(false);

                        current_state = EventState.WAITING_TO_CHOOSE_CAR;

                        break;
                    }
                    // Pops any darkener sequence left by earlier popups and tells career progress
                    // the player is ready. When the player is not in the race nothing is redrawn
                    // and the next state is WAITING_TO_SIM_PREP; otherwise it is WAITING_TO_RACE.
                    case EventState.READY_TO_RACE:
                    {
                        stop_darkener_sequence( screen_darkener );

                        career_progress.NotifyReadyToRace();

                        //only show popout menu and start engines if player is in race
                        if (career_progress.IsPlayerInRace())
                        {
                            update_calendar_info();
                            // The calendar refresh runs first. The car, main display and controls
                            // (with the alt2 prompt on) are then started together through
                            // ParallelCoroutine.
                            var parallel_actions = new List<IEnumerator>();

                            parallel_actions.Add(update_background_car( InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType, true ));
                            parallel_actions.Add(set_up_main_display(should_show_main_display(current_state), true));
                            parallel_actions.Add(show_player_controls(true));

                            yield return ParallelCoroutine.StartCoroutine( parallel_actions );
                        }

                        current_state = calc_next_state_from_transition_state( current_state );
                        break;
                    }
                    // Polls once per frame. Accept plays the action sound and the interact action,
                    // moves to OFFER_CHECKING and hides the controls. Alt1 calls run_settings and
                    // leaves the state unchanged.
                    case EventState.WAITING_TO_CHECK_FOR_OFFER:
                    {
                        if( m_input_state.ACCEPT_BTN )
                        {
                            DORNEMEXAudio.PlayUISound( UISound.Action );
                            yield return m_screen.DoAction( "OnInteract" );

                            current_state = EventState.OFFER_CHECKING;

                            //hide player buttons
                            yield return hide_player_controls();
                        }
                        else if( m_input_state.ALT1_BTN )
                        {
                            run_settings();
                        }

                        yield return null;

                        break;
                    }
                    case EventState.OFFER_CHECKING:
                    {
                        // should_show_main_display is false for OFFER_CHECKING, so the main
                        // display is passed a default BigDisplayParams.
                        yield return set_up_main_display( should_show_main_display( current_state ), true );

                        OfferDisplay offer_display = career_progress.GetOffer();

                        // The darkener stays pushed after the offer popup. HOT_SEAT_OFFER or
                        // READY_TO_RACE pops it later, and hasOffer decides which of the two comes
                        // next.
                        start_darkener_sequence( screen_darkener );

                        var offerPopup = new Career_CheckingOffer_PopupHandler( HandlerAction.HA_PRESENT, offer_display );
                        yield return MachUIWindowManager.DoScreen( offerPopup );

                        current_state = offer_display.hasOffer ? EventState.HOT_SEAT_OFFER : EventState.READY_TO_RACE;

                        break;

                    }
                    // Sets up the main display, captions the accept button for the next event and
                    // shows the controls, then waits in SIM_RESULT_ACCEPTANCE.
                    case EventState.SIM_RESULT:
                    {
                        yield return set_up_main_display( should_show_main_display( current_state ), true );

                        SimResultDisplay simResult = career_progress.GetSimResult();

                        m_screen.DoImmediateAction( "SetAcceptButtonText", WAITING_FOR_RESULT_ACCEPTANCE );
                        yield return show_player_controls(false);

                        current_state = EventState.SIM_RESULT_ACCEPTANCE;
                        break;
                    }
                    // Accept goes straight to UPDATE_CALENDAR, so a simulated result never reaches
                    // the headline, tweet or momentum states.
                    case EventState.SIM_RESULT_ACCEPTANCE:
                    {
                        if( m_input_state.ACCEPT_BTN )
                        {
                            current_state = EventState.UPDATE_CALENDAR;
                        }
                        else if( m_input_state.ALT1_BTN )
                        {
                            run_settings();
                        }

                        yield return null;

                        break;
                    }
                    // The darkener is popped once the popup closes, and the popup's return value
                    // picks the path. Accepting hides the controls, notifies readiness and goes to
                    // RACE. Declining redraws the car and main display with show_incentive false,
                    // hides the controls and applies the HOT_SEAT_OFFER rules.
                    case EventState.HOT_SEAT_OFFER:
                    {
                        HotSeatOfferDisplay hsod = career_progress.GetHotSeatOffer();
                        var hot_seat_offer_popup = new Career_HotSeatInfo_PopupHandler( HandlerAction.HA_PRESENT, hsod, true );
                        yield return MachUIWindowManager.DoScreen( hot_seat_offer_popup );
                        stop_darkener_sequence( screen_darkener );

                        if( hot_seat_offer_popup.GetReturnValue().accept )
                        {
                            //hide player buttons
                            yield return hide_player_controls();
                            career_progress.NotifyReadyToRace();
                            current_state = EventState.RACE;
                        }
                        else
                        {
                            update_calendar_info();
                            yield return update_background_car( InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType, true );

                            yield return set_up_main_display( should_show_main_display( current_state ), false );
                            yield return hide_player_controls();
                            current_state = calc_next_state_from_transition_state( current_state );
                        }


                        break;
                    }

                    case EventState.HOT_SEAT_RESULT:
                    {
                        HotSeatOfferDisplay hotSeatResult = career_progress.GetHotSeatResult();

                        var hotSeatPopup = new Career_HotSeatInfo_PopupHandler( HandlerAction.HA_PRESENT, hotSeatResult, true );
                        yield return MachUIWindowManager.DoScreen( hotSeatPopup );

                        // The HOT_SEAT_COMPLETE tutorial is marked shown only when the intro path
                        // is off, the tutorial is still pending and the hot seat succeeded.
                        if( ( career_progress.ShouldTakeIntroPath() == false ) &&
                            ( career_progress.ShouldShowTutorial( TutorialType.HOT_SEAT_COMPLETE ) ) &&
                            ( hotSeatResult.success ) )
                        {
                            career_progress.NotifyTutorialShown( TutorialType.HOT_SEAT_COMPLETE );
                        }

                        current_state = EventState.TWEET_CHECK;
                        break;
                    }

                    // Shows the sponsors earned by the event, then goes to INCENTIVE_COMPLETE if
                    // an incentive result is complete, otherwise to TWEET_CHECK.
                    case EventState.SPONSOR_CHECK:
                    {
                        List<RecentlyEarnedSponsor> recentlyEarnedSponsors = career_progress.GetRecentlyEarnedSponsors();
                        var csih = new Popups.Career_SponsorImpressed.Career_SponsorImpressedHandler( recentlyEarnedSponsors, true, HandlerAction.HA_PRESENT );
                        yield return MachUIWindowManager.DoScreen( csih );

                        current_state = calc_next_state_from_transition_state( current_state );
                        break;
                    }
                    // After the payout popup the status bar moves to the incentive's finish money
                    // and fans, matching the start values mach_init may have taken from the same
                    // result.
                    case EventState.INCENTIVE_COMPLETE:
                    {
                        //show popup for incentive payout
                        IncentiveResultDisplay incentive_result = career_progress.GetIncentiveResult();
                        var incentivePopup = new Career_IncentiveComplete_PopupHandler( HandlerAction.HA_PRESENT );
                        yield return MachUIWindowManager.DoScreen( incentivePopup );
                        update_career_status( career_progress.GetCurrentSeasonCount(),
                                              incentive_result.moneyFinish,
                                              incentive_result.fanFinish );
                        current_state = EventState.TWEET_CHECK;
                        break;
                    }

                    case EventState.INCENTIVE_SELECTION:
                    {
                        //show popup for incentive selection
                        var incentiveSelectionPopup = new Career_IncentiveSelection_PopupHandler( HandlerAction.HA_PRESENT, true );
                        yield return MachUIWindowManager.DoScreen( incentiveSelectionPopup );

                        // The chosen incentive is accepted for the current league, and the
                        // INCENTIVE_SELECTION rule then always gives READY_TO_RACE.
                        var ret = incentiveSelectionPopup.GetReturnValue();
                        get_career_player_progress().AcceptIncentiveContract( ret.selectedIncentive,
                                                                              InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType );
                        current_state = calc_next_state_from_transition_state( current_state );
                        break;
                    }

                    // Headlines are shown first and tweets after, each awaited in turn.
                    case EventState.TWEET_CHECK:
                    {
                        yield return check_and_show_headlines();
                        yield return check_and_show_tweets();
                        current_state = EventState.MOMENTUM;
                        break;
                    }

                    // A freshly gained momentum lifts the darkener for the AwardMomentum action
                    // and marks its tutorial shown if it is pending. A team invite then pushes the
                    // darkener again and passes through SPECIAL_OFFER. Either way the flow reaches
                    // UPDATE_CALENDAR.
                    case EventState.MOMENTUM:
                    {
                        if( career_progress.GetCareerPlayerState().JustGainedMomentum() )
                        {
                            stop_darkener_sequence( screen_darkener );
                            yield return m_screen.DoAction( "AwardMomentum" );

                            if( career_progress.ShouldShowTutorial( TutorialType.AWARD_MOMENTUM ) )
                            {
                                career_progress.NotifyTutorialShown( TutorialType.AWARD_MOMENTUM );
                            }
                        }

                        // Start Darkener Sequence for the team offer
                        if( career_progress.GetTeamInvite() != null )
                        {
                            start_darkener_sequence( screen_darkener );
                            current_state = EventState.SPECIAL_OFFER;
                        }
                        else
                        {
                            current_state = EventState.UPDATE_CALENDAR;
                        }

                        break;
                    }

                    // Moves straight on to UPDATE_CALENDAR, leaving in place the darkener pushed
                    // by MOMENTUM.
                    case EventState.SPECIAL_OFFER:
                    {
                        current_state = EventState.UPDATE_CALENDAR;
                        break;
                    }

                    case EventState.UPDATE_CALENDAR:
                    {
                        // The current league and race result are read before NotifyEventComplete.
                        // Comparing the league again afterwards sets m_series_changed when the
                        // rollover switched leagues.
                        LeagueType previous_series = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;

                        RaceResultDisplay _race_result_display = career_progress.GetRaceResultDisplay();

                        //this also tells the engine that the event has ended and it will roll over to the next one
                        yield return career_progress.NotifyEventComplete();

                        m_series_changed = !InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.CurrentLeagueMatches( previous_series );



                        // After the last event the tab reports POST_SEASON with HA_CONFIRM and
                        // pops the darkener. The break leaves the switch, and EXIT then ends the
                        // loop.
                        if( career_progress.GetCurrentState() == CareerProgressState.POST_SEASON )
                        {
                            var return_value = new Career_TabRootReturn( HandlerAction.HA_CONFIRM );
                            return_value.selection = Career_TabRootReturn.ReturnValue.POST_SEASON;
                            SetReturnValue( return_value );
                            stop_darkener_sequence( screen_darkener );
                            current_state = EventState.EXIT;
                            break;
                        }
                        else
                        {
                            // A showcase movie for the current league plays, skippable, before the
                            // schedule popup.
                            if( career_progress.IsNextRaceShowcase() )
                            {
                                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie(
                                    MovieLibrary.GetCareerSeriesPresentShowcaseName(InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType),
                                    MoviePlayer.PlaybackFlags.ALLOW_SKIP);
                            }

                            // The cached day, week and schedule still hold values refreshed before
                            // NotifyEventComplete, so the popup receives the calendar from before
                            // the rollover. The cache is refreshed only after the popup closes,
                            // and the next event starts at PRE_EVENT.
                            var calendarPopup = new Career_SeasonScheduleUpdateHandler( m_current_day,
                                                                                        m_current_week_count,
                                                                                        m_current_week,
                                                                                        _race_result_display );


                            yield return MachUIWindowManager.DoScreen( calendarPopup );

                            update_calendar_info();
                            current_state = EventState.PRE_EVENT;
                        }

                        break;
                    }
                    case EventState.SIM_RACE:
                    {
                        // SimRace is called directly, not yielded. When no sim result follows, the
                        // loop goes to UPDATE_CALENDAR without a result screen.
                        career_progress.SimRace();

                        current_state =  (career_progress.GetSimResult() != null) ? EventState.SIM_RESULT : EventState.UPDATE_CALENDAR;
                        break;
                    }
                    case EventState.WAITING_TO_SIM_PREP:
                    {
                        ICareerPlayerStateController cpsc = (ICareerPlayerStateController)get_career_player_progress();
                        LeagueType intro_series = cpsc.GetIntroLeague();
                        ISeasonProgress seasonprog = career_progress.GetSeasonProgressByLeague( intro_series );
                        var cur_eventidx = SeasonProgressUtil.GetValidCurrentEventIndex( seasonprog );
                        IEventInfo event_info = seasonprog.GetSeasonInfo().seasonEventList[(int)cur_eventidx].eventInfo;

                        // Sets up the wait for a race the player is not in: the sim caption, a
                        // main display with show_incentive false and the controls, then polling in
                        // WAITING_TO_SIM.
                        m_screen.DoImmediateAction( "SetAcceptButtonText", WAITING_TO_SIM_TEXT );
                        yield return set_up_main_display( should_show_main_display( current_state ), false );
                        yield return show_player_controls(false);

                        current_state = EventState.WAITING_TO_SIM;

                        break;
                    }
                    // Accept moves to SIM_RACE and hides the controls, alt1 sets the OPTIONS
                    // return value, and cancel reports HA_BACK and exits the loop.
                    case EventState.WAITING_TO_SIM:
                    {
                        if( m_input_state.ACCEPT_BTN )
                        {
                            DORNEMEXAudio.PlayUISound( UISound.Action );
                            yield return m_screen.DoAction( "OnInteract" );

                            current_state = EventState.SIM_RACE;

                            //hide player buttons
                            yield return hide_player_controls();
                        }
                        else if( m_input_state.ALT1_BTN )
                        {
                            run_settings();
                        }
                        else if( m_input_state.CANCEL_BTN )
                        {
                            SetReturnValue( new Career_TabRootReturn( HandlerAction.HA_BACK ) );
                            current_state = EventState.EXIT;
                        }

                        yield return null;

                        break;
                    }
                    case EventState.WAITING_TO_DO_WORK:
                    {
                        // After one frame control returns to PRE_EVENT, which works out the next
                        // state again from career progress.
                        current_state = EventState.PRE_EVENT;
                        yield return null;
                        break;
                    }
                    case EventState.WAITING_TO_CHOOSE_CAR:
                    {
                        // After one frame the loop moves on to READY_TO_RACE.
                        current_state = EventState.READY_TO_RACE;
                        yield return null;
                        break;
                    }
                    case EventState.WAITING_TO_RACE:
                    {
                        // On accept, the highlighted pop-out item is read before the interact
                        // action. Start Next Event and an accepted Simulate Race set the RACE or
                        // SIM_RACE return value, and Career Settings sets OPTIONS. In each case
                        // the state stays WAITING_TO_RACE and polling goes on.
                        if( m_input_state.ACCEPT_BTN )
                        {
                            var selected = m_screen.GetValue<string>( "GetSelectedId" );

                            DORNEMEXAudio.PlayUISound( UISound.Action );
                            yield return m_screen.DoAction( "OnInteract" );

                            if( selected == "Start Next Event" )
                            {
                                var return_value = new Career_TabRootReturn( HandlerAction.HA_ACCEPT );
                                return_value.selection = Career_TabRootReturn.ReturnValue.RACE;
                                SetReturnValue( return_value );

                                yield return null;
                            }
                            else if( selected == "Career Settings" )
                            {
                                run_settings();
                            }
                            else if( selected == "Simulate Race" )
                            {
                                // While the confirmation is open, subscreen_popup_is_up reports
                                // true. Declining sets no return value in this branch.
                                m_subscreen_popup_up = true;

                                var mach_popup_handler = new Popups.MachPopup.MachPopupHandler(
                                    HandlerAction.HA_PRESENT,
                                    "Simulate Race",
                                    "Are you sure you want to simulate this race?",
                                    "Accept",
                                    "Cancel",
                                    true
                                );

                                yield return MachUIWindowManager.DoScreen( mach_popup_handler );

                                var popup_return = mach_popup_handler.GetReturnValue();

                                m_subscreen_popup_up = false;

                                if( popup_return.Accepted() )
                                {
                                    var return_value = new Career_TabRootReturn( HandlerAction.HA_ACCEPT );
                                    return_value.selection = Career_TabRootReturn.ReturnValue.SIM_RACE;
                                    SetReturnValue( return_value );
                                }
                            }
                        }
                        else if( m_input_state.CANCEL_BTN )
                        {
                            SetReturnValue( new Career_TabRootReturn( HandlerAction.HA_BACK ) );
                            current_state = EventState.EXIT;
                        }
                        else if( m_input_state.UP )
                        {
                            ClearInput();
                            m_screen.DoImmediateAction( "SelectUp" );
                        }
                        else if( m_input_state.DOWN )
                        {
                            ClearInput();
                            m_screen.DoImmediateAction( "SelectDown" );
                        }

                        yield return null;

                        break;
                    }
                    case EventState.RACE:
                    {
                        // Reports the RACE selection and stays in this state, setting the same
                        // value again on every frame.
                        Career_TabRootReturn return_value = new Career_TabRootReturn( HandlerAction.HA_ACCEPT );
                        return_value.selection = Career_TabRootReturn.ReturnValue.RACE;
                        SetReturnValue( return_value );

                        yield return null;
                        break;
                    }

                    default:
                    {
                        break;
                    }
                }
            }

            yield break;
        }

        public override Career_TabRootReturn GetExitValue()
        {
            // Exit value: a plain HA_EXIT, with no selection set here.
            return new Career_TabRootReturn( HandlerAction.HA_EXIT );
        }

        protected override void child_screen_activated()
        {
            // The league switch is started as a separate coroutine and not awaited. The display
            // refresh below therefore uses today's event league rather than the league that is
            // still current.
            var desired_series = get_current_calendar_day().eventsLeague;

            if( desired_series != InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType )
            {
                DORNEMEXCoroutine.StartCoroutine( change_series( desired_series ) );
            }

            // Car parts and total and max performance for the player's bay in that league are
            // pushed to the screen, but only after mach_init has run.
            if( m_has_been_initialized )
            {
                ICareerProgress career_progress = get_career_progress();
                LeagueType current_series = desired_series;
                int current_bay_index = career_progress.GetPlayerBayIndex( current_series );

                m_screen.DoImmediateAction( "SetCarPartDisplay",
                                            create_car_part_screen_display_list( new List<CarPartDisplay>( career_progress.GetInstalledCarParts( current_series, current_bay_index ) ), current_series, current_bay_index ) );

                m_screen.DoImmediateAction( "SetTotalPerformance", career_progress.GetTotalPerformance( current_series, current_bay_index ) );
                m_screen.DoImmediateAction( "SetMaxPerformance", career_progress.GetMaxPerformance( current_series, current_bay_index ) );
            }

            base.child_screen_activated();
        }

        protected override void child_screen_deactivated()
        {
            // Drops any return value set earlier before the base deactivation runs.
            SetReturnValue( null );
            base.child_screen_deactivated();
        }

        protected override string get_tab_name() { return "Overview"; }

        protected override bool subscreen_popup_is_up() { return m_subscreen_popup_up; }

        protected override bool changes_were_made() { return m_series_changed; }

        protected override IEnumerator cancel_changes(bool save)
        {
            // Clears the series-change flag before the base cancel runs, whatever save is passed.
            m_series_changed = false;

            yield return base.cancel_changes( save );
        }

        protected override bool doing_network_communication() { return m_currently_animating; }

        // -------------------------------------------------------------
        // PRIVATES
        // -------------------------------------------------------------

        void run_settings()
        {
            // Reports the OPTIONS selection with HA_ACCEPT. Callers keep their current state, so
            // the loop carries on polling afterwards.
            var return_value = new Career_TabRootReturn( HandlerAction.HA_ACCEPT );
            return_value.selection = Career_TabRootReturn.ReturnValue.OPTIONS;
            SetReturnValue( return_value );
        }

        ICareerProgress get_career_progress()
        {
            // Each call reads the career progress from the global game state proxy rather than
            // from a reference held by this handler.
            ICareerProgress state = DORNEMEX.GameState.GSProxy.gameState.GetCareerProgress();
            return state;
        }

        ICareerPlayerState get_career_player_progress()
        {
            ICareerPlayerState player_state = get_career_progress().GetCareerPlayerState();
            return player_state;
        }

        IEnumerator change_series(LeagueType lt)
        {
            // Waits for the league manager to switch league, then flags the change for
            // changes_were_made.
            yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague( lt );
            m_series_changed = true;
        }

        CalendarDay get_current_calendar_day()
        {
            ICareerProgress state = get_career_progress();
            List<CalendarDay> current_week = state.GetNextWeeksSchedule();
            DayOfWeek current_day = state.GetCurrentDay();
            // Indexes the upcoming week's schedule by the current day cast to int. The list must
            // have an entry at that index, or the List indexer throws ArgumentOutOfRangeException.
            return current_week[(int)current_day];
        }

        void update_career_status( int season_count, long money, long fans )
        {
            var playerState = get_career_player_progress();
            // Momentum shows only when the player has it and did not just gain it. A fresh gain
            // reports false here and is shown through the AwardMomentum action in MOMENTUM.
            bool momentum = playerState.JustGainedMomentum() ? false : playerState.HasMomentum();
            m_screen.DoImmediateAction( "SetCareerStatusDisplay", new CareerStatusDisplay( season_count, money, fans, momentum ) );
        }

        IEnumerator check_and_show_tweets()
        {
            // Coroutine wrapper over TweetUIScreenRunner's tweet display.
            yield return TweetUIScreenRunner.DisplayMessages_CRT();
        }

        IEnumerator check_and_show_headlines()
        {
            // Coroutine wrapper over TweetUIScreenRunner's career news display.
            yield return TweetUIScreenRunner.DisplayCareerNewsMessages_CRT();
        }

        IEnumerator update_fans_and_money( long fan_count, long money_count )
        {
            // Starts the fan and money update actions together through ParallelCoroutine and
            // yields on the combined routine.
            var coroutine_list = new List<IEnumerator>();
            coroutine_list.Add( m_screen.DoAction( "UpdateFans", fan_count ) );
            coroutine_list.Add( m_screen.DoAction( "UpdateMoney", money_count ) );
            yield return ParallelCoroutine.StartCoroutine( coroutine_list );
        }

        IEnumerator hide_player_controls()
        {
            // The animating flag is set before anything is hidden. All prompts are then hidden at
            // once, and the method waits for the pop-out bar to close.
            m_currently_animating = true;

            m_screen.DoImmediateAction( "ShowButtonPrompts", new ShowButtonPromptsParams(false, false, false) );
            yield return m_screen.DoAction<bool>( "ShowPopOutBar", false );
        }

        IEnumerator show_player_controls( bool show_alt2 )
        {
            // Works in the reverse order of hide_player_controls. It waits for the bar to open,
            // sets the first two prompt flags and the third from show_alt2, and clears the
            // animating flag last.
            yield return m_screen.DoAction<bool>( "ShowPopOutBar", true );
            m_screen.DoImmediateAction( "ShowButtonPrompts", new ShowButtonPromptsParams(true, true, show_alt2) );
            m_currently_animating = false;
        }

        EventState calc_event_state()
        {
            ICareerProgress state = get_career_progress();
            // DEACTIVATED, POST_RACE and any unlisted career state fall through to EXIT, so
            // mach_update then skips its loop.
            switch( state.GetCurrentState() )
            {
                case CareerProgressState.DEACTIVATED:
                    break;
                case CareerProgressState.READY_TO_RACE:
                    return EventState.READY_TO_RACE;
                case CareerProgressState.POST_RACE:
                    break;
                case CareerProgressState.POST_EVENT:
                    return EventState.POST_EVENT;
                case CareerProgressState.PRE_EVENT:
                    return EventState.PRE_EVENT;
                case CareerProgressState.PRE_SEASON:
                    return EventState.PRE_SEASON;
                default:
                    break;
            }
            return EventState.EXIT;
        }

        EventState calc_next_state_from_transition_state( EventState current_state )
        {
            ICareerProgress career_progress = get_career_progress();
            // Transition rules for states that branch on career progress. Waiting states map to
            // themselves, except WAITING_TO_SIM, which maps to WAITING_TO_SIM_PREP.
            switch( current_state )
            {
                case EventState.WAITING_TO_DO_WORK:
                    return EventState.WAITING_TO_DO_WORK;
                case EventState.WAITING_TO_CHOOSE_CAR:
                    return EventState.WAITING_TO_CHOOSE_CAR;
                case EventState.WAITING_TO_RACE:
                    return EventState.WAITING_TO_RACE;
                case EventState.WAITING_TO_SIM_PREP:
                    return EventState.WAITING_TO_SIM_PREP;
                case EventState.WAITING_TO_SIM:
                    return EventState.WAITING_TO_SIM_PREP;
                case EventState.READY_TO_DO_WORK:
                    return EventState.WAITING_TO_DO_WORK;
                case EventState.READY_TO_CHOOSE_CAR:
                    return EventState.WAITING_TO_CHOOSE_CAR;
                case EventState.READY_TO_RACE:
                    return career_progress.IsPlayerInRace() ? EventState.WAITING_TO_RACE : EventState.WAITING_TO_SIM_PREP;
                case EventState.POST_EVENT:
                    // Checked in priority order and the first match wins. For example, a simulated
                    // race with newly earned sponsors gives SIM_RESULT, and SPONSOR_CHECK is never
                    // visited for that event.
                    if( career_progress.GetSimResult() != null ) return EventState.SIM_RESULT;
                    if( career_progress.GetHotSeatResult() != null ) return EventState.HOT_SEAT_RESULT;

                    // The sponsor popup comes before the incentive check, and SPONSOR_CHECK
                    // repeats that check afterwards.
                    if( career_progress.GetRecentlyEarnedSponsors().Count > 0 ) return EventState.SPONSOR_CHECK;

                    if( career_progress.GetIncentiveResult() != null && career_progress.GetIncentiveResult().complete ) return EventState.INCENTIVE_COMPLETE;

                    return EventState.TWEET_CHECK;
                case EventState.PRE_EVENT:
                {
                    //Check for hot seat before anything else
                    if( career_progress.GetOffer() != null ) return EventState.WAITING_TO_CHECK_FOR_OFFER;

                    if( career_progress.GetHotSeatOffer() != null ) return EventState.HOT_SEAT_OFFER;

                    if( career_progress.GetIncentiveOffer() != null ) return EventState.INCENTIVE_SELECTION;

                    return EventState.READY_TO_RACE;
                }
                case EventState.PRE_SEASON:
                    return EventState.PRE_EVENT;
                case EventState.HOT_SEAT_OFFER:
                {
                    // With an active hot seat the incentive offer is not checked.
                    if( get_career_player_progress().GetActiveHotSeat() != null ) return EventState.READY_TO_RACE;

                    if( career_progress.GetIncentiveOffer() != null ) return EventState.INCENTIVE_SELECTION;

                    return EventState.READY_TO_RACE;
                } 
                case EventState.INCENTIVE_SELECTION:
                {
                    return EventState.READY_TO_RACE;
                }
                case EventState.SPONSOR_CHECK:
                    {
                        //Check for completed incentive after sponsor check
                        if( career_progress.GetIncentiveResult() != null && career_progress.GetIncentiveResult().complete ) return EventState.INCENTIVE_COMPLETE;

                        return EventState.TWEET_CHECK;
                    }
                // Any state without a rule here returns INVALID.
                default:
                    return EventState.INVALID;
            }
        }

        bool should_show_main_display( EventState current_state )
        {
            // States whose display setup draws the full main display. Every other state passes
            // false, and set_up_main_display then sends a default BigDisplayParams.
            switch( current_state )
            {
                case EventState.READY_TO_DO_WORK:
                case EventState.READY_TO_CHOOSE_CAR:
                case EventState.READY_TO_RACE:
                case EventState.WAITING_TO_RACE:
                case EventState.WAITING_TO_SIM_PREP:
                case EventState.SIM_RESULT:
                case EventState.HOT_SEAT_OFFER:
                case EventState.WAITING_TO_CHECK_FOR_OFFER:
                    return true;
                default:
                    return false;
            }
        }

        IEnumerator set_up_main_display( bool show_main_display, bool show_incentive = true )
        {
            // Builds one of three layouts for the current league and today's event: the active hot
            // seat, a hot seat league day without an active hot seat (no car parts, incentive
            // off), or the player's own team with its incentive. The event number is the 1-based
            // position in the season list; index 2 of 18 events passes 3 and 18, and an event
            // missing from the list gives -1 + 1 = 0.
            BigDisplayParams big_display = new BigDisplayParams();

            if( show_main_display )
            {
                ICareerProgress state = get_career_progress();
                ICareerPlayerState player = get_career_player_progress();
                LeagueType current_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
                int current_bay = state.GetPlayerBayIndex( current_league );
                CalendarDay current_day = get_current_calendar_day();
                var available_events = state.GetSeasonProgressByLeague( current_league ).GetSeasonInfo().seasonEventList;
                int event_idx = available_events.FindIndex( ( se ) => se.eventInfo.id == current_day.todaysEvent.id );

                // The hot seat layout needs both a hot seat day and an active hot seat.
                if( current_day.isHotSeat && player.GetActiveHotSeat() != null )
                {
                    HotSeatDisplay hot_seat = player.GetActiveHotSeat();

                    big_display = new BigDisplayParams( hot_seat.team,
                                                        hot_seat,
                                                        current_day.todaysEvent,
                                 create_car_part_screen_display_list( new List<CarPartDisplay>( state.GetInstalledCarParts( current_league, current_bay ) ), current_league, current_bay ),
                                                        state.GetTotalPerformance( current_league, current_bay ),
                                                        state.GetMaxPerformance( current_league, current_bay ),
                                                        event_idx + 1, available_events.Count,
                                                        state.GetCurrentSeasonCount(), m_current_week_count,
                                                        show_incentive );

                    m_screen.DoImmediateAction( "SetAcceptButtonText", WAITING_TO_RACE_TEXT );
                }
                else if( player.PlayerIsInHotSeatLeague() && player.GetHotSeatLeague() == current_day.eventsLeague )
                {
                    big_display = new BigDisplayParams( current_league,
                                                        current_day.todaysEvent,
                                 event_idx + 1, available_events.Count,
                                 state.GetCurrentSeasonCount(), m_current_week_count,
                                 false );
                }
                else
                {
                    // The first joined team in the current league is used; with no such team,
                    // current_team stays null.
                    var joined_teams = player.GetJoinedTeams();
                    ITeamDisplay current_team = null;

                    foreach( ITeamDisplay team in joined_teams )
                    {
                        if( team.league == current_league )
                        {
                            current_team = team;
                            break;
                        }
                    }

                    IncentiveDisplay incentive = player.GetCurrentIncentive( current_league );
                    IncentiveResultDisplay incentiveDisplay = state.GetIncentiveResult();

                    // Progress from a pending incentive result is copied into the player's
                    // incentive goal by goal, matched by index, so the result needs at least as
                    // many goals as the incentive.
                    if( incentiveDisplay != null )
                    {
                        incentive.numberOfRacesCompleted = incentiveDisplay.currentNumberOfRacesCompleted;

                        for( int i = 0; i < incentive.goals.Length; i++ )
                        {
                            incentive.goals[i].successes = incentiveDisplay.goals[i].currentGoal.successes;
                        }
                    }


                    // The showcase flag is set only in the team layout.
                    m_screen.DoImmediateAction<bool>( "SetShowcaseFlag", current_day.isShowcase );
                    big_display = new BigDisplayParams( current_team,
                                                        incentive,
                                                        current_day.todaysEvent,
                                 create_car_part_screen_display_list( new List<CarPartDisplay>( state.GetInstalledCarParts( current_league, current_bay ) ), current_league, current_bay ),
                                                        state.GetTotalPerformance( current_league, current_bay ),
                                                        state.GetMaxPerformance( current_league, current_bay ),
                                                        event_idx + 1, available_events.Count,
                                                        state.GetCurrentSeasonCount(), m_current_week_count,
                                                        show_incentive );

                    m_screen.DoImmediateAction( "SetAcceptButtonText", WAITING_TO_RACE_TEXT );
                }
            }

            // The ShowMainDisplay action always runs, with default params when show_main_display
            // is false.
            yield return m_screen.DoAction( "ShowMainDisplay", big_display );
        }

        /// <summary>
        /// Pairs each part with its department name for the given league and bay, keeping the
        /// output the same length as the input. A null part keeps its null slot and takes the
        /// TDT_WINGS department's name.
        /// </summary>
        List<CarPartScreenDisplay> create_car_part_screen_display_list( List<CarPartDisplay> car_part_list, LeagueType desired_series, int desired_bay_index )
        {
            ICareerProgress cp = get_career_progress();

            List<CarPartScreenDisplay> return_list = new List<CarPartScreenDisplay>();
            for( int index = 0; index < car_part_list.Count; ++index )
            {
                CarPartDisplay part = car_part_list[index];
                var dept_name = cp.GetDepartment( desired_series, desired_bay_index, part != null ? part.partType : TeamDepartmentType.TDT_WINGS ).name;
                return_list.Add( new CarPartScreenDisplay( part, dept_name ) );
            }
            return return_list;
        }

        bool is_player_owner( LeagueType current_league )
        {
            ICareerPlayerState state = get_career_player_progress();
            // PlayerIsInLeague is checked first, so GetJoinedTeamByLeague is only called for a
            // league the player has joined.
            return( state.PlayerIsInLeague( current_league ) && state.GetJoinedTeamByLeague( current_league ).isPlayerOwned );
        }

        /// <summary>
        /// True when the player does not own the team, or has done some work in the current
        /// league's bay.
        /// </summary>
        bool can_move_past_workplan_stage()
        {
            ICareerProgress state = get_career_progress();
            LeagueType current_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            int current_bay = state.GetPlayerBayIndex( current_league );
            return( !is_player_owner( current_league ) || state.HasDoneSomeWork( current_league, current_bay ) );
        }

        /// <summary>
        /// True when the player's bay in the current league has at least one chassis.
        /// </summary>
        bool are_there_chassis_to_choose()
        {
            ICareerProgress state = get_career_progress();
            LeagueType current_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            var chassis = state.GetAllChassis( current_league, state.GetPlayerBayIndex( current_league ) );
            return chassis.Length > 0;

        }

        /// <summary>
        /// False on hot seat days. Otherwise true when any part awaits installation, or when any
        /// chassis plan has a chassis, engine or suspension part with unfinished work; one plan
        /// with an unfinished engine part is enough.
        /// </summary>
        bool work_can_still_be_done()
        {
            if( get_current_calendar_day().isHotSeat )
            {
                return false;
            }

            ICareerProgress state = get_career_progress();
            LeagueType current_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            int current_bay = state.GetPlayerBayIndex( current_league );
            var current_bay_work_plan = state.GetCurrentBayWorkPlan( current_league, current_bay );

            //Are there parts waiting to be installed?
            if( current_bay_work_plan.uninstalledCarParts.Length > 0 ) return true;

            for( int i = 0; i < current_bay_work_plan.chassisWorkPlans.Length; i++ )
            {
                var plan = current_bay_work_plan.chassisWorkPlans[i];
                if( plan.chassisCarPart != null && current_bay_work_plan.chassisWorkPlans[i].chassisCarPart.workComplete == false ) return true;
                if( plan.engineCarPart != null && current_bay_work_plan.chassisWorkPlans[i].engineCarPart.workComplete == false ) return true;
                if( plan.suspensionCarPart != null && current_bay_work_plan.chassisWorkPlans[i].suspensionCarPart.workComplete == false ) return true;
            }
            return false;
        }

        /// <summary>
        /// False on hot seat days; otherwise true exactly when the current bay's car part list is
        /// null or empty.
        /// </summary>
        bool has_no_employees()
        {
            if( get_current_calendar_day().isHotSeat )
            {
                return false;
            }

            ICareerProgress state = get_career_progress();
            LeagueType current_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            int current_bay = state.GetPlayerBayIndex( current_league );
            if( ( state.GetAllCarParts( current_league, current_bay ) == null ) || ( state.GetAllCarParts( current_league, current_bay ).Length <= 0 ) )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True when the player is in a hot seat league and that league is the one now current.
        /// </summary>
        bool current_race_is_hot_seat()
        {
            ICareerPlayerState player = get_career_player_progress();
            return( player.PlayerIsInHotSeatLeague() &&
                    player.GetHotSeatLeague() == InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType );
        }

        /// <summary>
        /// Flags a popup as up and pushes the darkener only when its entry is absent, so repeated
        /// starts across states leave a single entry.
        /// </summary>
        void start_darkener_sequence( MUI_ScreenDarkener darkener )
        {
            m_subscreen_popup_up = true;
            if( !darkener.HasCallInList( EVENT_POPUP_SEQUENCE ) )
            {
                darkener.PushDarkener( EVENT_POPUP_SEQUENCE, false );
            }
        }

        /// <summary>
        /// Pops only when the entry exists, so a second stop only clears the popup flag.
        /// </summary>
        void stop_darkener_sequence( MUI_ScreenDarkener darkener )
        {
            if( darkener.HasCallInList( EVENT_POPUP_SEQUENCE ) )
            {
                darkener.PopDarkener( EVENT_POPUP_SEQUENCE );
            }
            m_subscreen_popup_up = false;
        }

        /// <summary>
        /// Delegates to CareerProgressUtil.UpdatePaintJob; the offer check screen passes show_car
        /// false.
        /// </summary>
        IEnumerator update_background_car( LeagueType league, bool show_car )
        {
            yield return CareerProgressUtil.UpdatePaintJob( league, show_car );
        }

        /// <summary>
        /// Refreshes the cached day, week count and schedule, which the schedule popup and the main
        /// display's week count read.
        /// </summary>
        void update_calendar_info()
        {
            ICareerProgress state = get_career_progress();
            m_current_day = state.GetCurrentDay();
            m_current_week_count = state.GetCurrentWeek();
            m_current_week = state.GetNextWeeksSchedule();
        }

        bool sim_races_enabled()
        {
            return true;
        }

        void log_event_list( List<SeasonEvent> eventList )
        {
            for( int i = 0; i < eventList.Count; i++ )
            {
            }
        }
    }
}
