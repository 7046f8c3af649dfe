/*
 * Lets the host pick series, track set, track, player count and voice chat, edit the race settings
 * on a separate screen, and then asks the net game model to create the lobby. mach_init fills the
 * kept choices from the tournament config or from defaults, and show_options turns them into rows.
 * After each left or right, options_changed reads the rows back and rebuilds them when the series
 * or track set changed. Accept runs create_lobby, which checks the voice chat privilege, makes the
 * chosen league current, sends the request and reports errors. The screen exits on accept only
 * when a connection exists afterwards or an error asks to drop out.
 */
using System.Collections;
using System.Collections.Generic;

using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.Screens.Popups.Multiplayer_AdjustSettings;
using DORNEMEX.Utility;
using WebAPI.Responses;

namespace DORNEMEX.UI.Screens.Multiplayer_MachCreateLobby
{
    /// <summary>
    /// Makes a new lobby with the user as its host. Up and down move between the choices, left
    /// and right change them (a new series brings its track sets, a new set its tracks); the alt
    /// button changes the race settings; accept makes the lobby on the game server in the chosen
    /// series; cancel goes back. Only unlocked tracks are offered. Voice chat needs the platform's
    /// voice chat privilege. A tournament lobby takes its series, track set, size, class and race
    /// settings from the tournament; only its track and voice chat are chosen.
    /// </summary>
    public class Multiplayer_MachCreateLobbyHandler : AMachScreenHandler<Multiplayer_MachCreateLobbyReturn>
    {
        /// <summary>
        /// The players row is built from these bounds with a step of 1, and a new lobby starts at
        /// the top bound.
        /// </summary>
        public const int MIN_USERS = 2;
        public const int MAX_USERS = 16;
        private static readonly string[] VOICE_CHAT_LABELS = { "Off", "On" };

        /// <summary>
        /// Null unless the lobby starts in the tournament; every tournament branch tests this
        /// field.
        /// </summary>
        private readonly TRNEventConfig m_tournament;
        private LeagueType m_league;
        private EventSetId m_event_set;
        private EventId m_event;
        private int m_max_users = MAX_USERS;
        private bool m_voice_chat = true;
        private PartialTrackSettings m_race_settings = new PartialTrackSettings();
        /// <summary>
        /// Set by catch_bounce_error when a create error asks for the user to leave; every exit
        /// passes it on.
        /// </summary>
        private bool m_needs_to_drop_out;

        /// <summary>
        /// tourney_config is the tournament's lobby setup; it is used only when the lobby starts
        /// in the tournament.
        /// </summary>
        public Multiplayer_MachCreateLobbyHandler(bool start_in_tournament, TRNEventConfig tourney_config, HandlerAction action_to_enter) :
            base(typeof(Multiplayer_MachCreateLobby).ToString(), action_to_enter)
        {
            // Without a tournament start, the config is dropped even when one is given.
            m_tournament = start_in_tournament ? tourney_config : null;
        }

        /// <summary>
        /// The tracks of an event set that the user may race: unlocked ones, grouped by track.
        /// </summary>
        public static List<IEventInfo> GetUnlockedEvents(IEventSet event_set)
        {
            // A new list is built, so sorting it leaves the set's own eventList order unchanged.
            List<IEventInfo> events = new List<IEventInfo>();
            foreach (IEventInfo event_info in event_set.eventList)
            {
                if (EventUtil.IsEventUnlocked(event_info.id))
                {
                    events.Add(event_info);
                }
            }
            events.Sort(MultiplayerRunner.Compare);
            return events;
        }

        protected override void mach_init()
        {
            // A tournament fixes series, track set, size and race settings; the track is left for
            // show_options to pick.
            if (m_tournament != null)
            {
                m_league = m_tournament.League;
                m_event_set = new EventSetId(m_tournament.EventSetId);
                m_max_users = m_tournament.MaxUsers;
                m_race_settings.length = m_tournament.RaceLength;
                m_race_settings.wear = m_tournament.WearFactor;
                m_race_settings.flag = m_tournament.FlagSetting;
                m_race_settings.damage = m_tournament.DamageMode;
                m_screen.DoImmediateAction("SetTitle", "Create Tournament Lobby");
            }
            else
            {
                m_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
                m_race_settings.length = GSProxy.MULTIPLAYER_RACE_LENGTH_DEFAULT;
                m_race_settings.wear = GSProxy.MULTIPLAYER_TIRE_WEAR_DEFAULT;
                // Flags are on only when the default race length allows them; damage starts off.
                m_race_settings.flag = Multiplayer_AdjustSettingsHandler.RaceLengthAllowsFlags(m_race_settings.length) ?
                    TrackSettingsConfig.FlagSettingsType.ALL_FLAGS : TrackSettingsConfig.FlagSettingsType.NO_FLAGS;
                m_race_settings.damage = TrackSettingsConfig.DamageSettings.NO_DAMAGE;
                m_screen.DoImmediateAction("SetTitle", "Create Lobby");
            }
            // Selection starts on the series row; in a tournament, show_options moves it to the
            // track row.
            show_options(Multiplayer_MachCreateLobby.SERIES_ID);
            show_race_settings();
        }

        protected override IEnumerator mach_update()
        {
            while (true)
            {
                // Only one input is handled per pass, checked in this order.
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.LEFT)
                {
                    yield return m_screen.DoAction("SelectLeft");
                    options_changed();
                }
                else if (m_input_state.RIGHT)
                {
                    yield return m_screen.DoAction("SelectRight");
                    options_changed();
                }
                else if (m_input_state.ALT1_BTN && m_tournament == null)
                {
                    // Input is cleared before a sub-screen or an exit, so the same press is not
                    // read again.
                    ClearInput();
                    yield return adjust_race_settings();
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    yield return create_lobby();
                    INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
                    // A connection after the request means the lobby was made, and a drop-out
                    // error also leaves the screen. Otherwise (no track, or an error that does not
                    // bounce) the user stays here to try again.
                    if (m_needs_to_drop_out || ngm.Connection() != null)
                    {
                        exit(HandlerAction.HA_ACCEPT);
                        yield break;
                    }
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    exit(HandlerAction.HA_BACK);
                    yield break;
                }
                // Waits one frame before input is read again.
                yield return null;
            }
        }

        public override Multiplayer_MachCreateLobbyReturn GetExitValue()
        {
            return new Multiplayer_MachCreateLobbyReturn(HandlerAction.HA_EXIT);
        }

        private void exit(HandlerAction action)
        {
            // The drop-out flag goes with every exit made here, back included.
            Multiplayer_MachCreateLobbyReturn ret = new Multiplayer_MachCreateLobbyReturn(action);
            ret.needs_to_drop_out = m_needs_to_drop_out;
            SetReturnValue(ret);
        }

        private void options_changed()
        {
            LeagueType league = m_screen.GetValue<LeagueType>("GetSeries");
            EventSetId event_set = m_screen.GetValue<EventSetId>("GetEventSet");
            // Player count and voice chat are read on every change, but they never cause a
            // rebuild.
            m_max_users = m_screen.GetValue<int>("GetMaxUsers");
            m_voice_chat = m_screen.GetValue<bool>("GetVoiceChat");
            // A series change clears the set and track, so show_options picks the new series'
            // first ones and keeps the series row selected. A set change clears only the track.
            // Otherwise the track row is read, but only when a track is on offer, since an empty
            // track row has nothing to read.
            if (league != m_league)
            {
                m_league = league;
                m_event_set = null;
                m_event = null;
                show_options(Multiplayer_MachCreateLobby.SERIES_ID);
            }
            else if (event_set != m_event_set)
            {
                m_event_set = event_set;
                m_event = null;
                show_options(Multiplayer_MachCreateLobby.EVENT_SET_ID);
            }
            else if (m_event != null)
            {
                m_event = m_screen.GetValue<EventId>("GetEvent");
            }
        }

        /// <summary>
        /// A choice not yet made (or no longer offered) becomes the first on offer.
        /// </summary>
        private void show_options(string selected_row)
        {
            ILeagueManager leagues = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;

            List<MachVListBasicControlNode> series = new List<MachVListBasicControlNode>();
            foreach (LeagueType lt in LeagueManager.GetValidLeagues())
            {
                series.Add(MachDataElementUtil.CreateControlNode(lt, leagues.GetLeagueInfo(lt).fullName));
            }

            List<MachVListBasicControlNode> event_sets = new List<MachVListBasicControlNode>();
            IEventSet chosen_set = null;
            // In a tournament, only the tournament's set is listed, so the set row holds a single
            // choice.
            foreach (IEventSet set in leagues.GetLeagueDataProvider(m_league).multiplayerEventSets)
            {
                if (m_tournament != null && set.id != m_event_set)
                {
                    continue;
                }
                event_sets.Add(MachDataElementUtil.CreateControlNode(set.id, set.setName));
                // The first set is the fallback, and a set matching the kept one replaces it. For
                // sets A, B, C with B kept, B is chosen; with none kept (null), A is chosen.
                if (chosen_set == null || set.id == m_event_set)
                {
                    chosen_set = set;
                }
            }
            // A league with no sets leaves m_event_set null, and then no tracks are listed.
            m_event_set = chosen_set != null ? chosen_set.id : null;

            List<MachVListBasicControlNode> events = new List<MachVListBasicControlNode>();
            EventId chosen_event = null;
            if (chosen_set != null)
            {
                foreach (IEventInfo event_info in GetUnlockedEvents(chosen_set))
                {
                    events.Add(MachDataElementUtil.CreateControlNode(event_info.id, event_info.track.trackName));
                    // Tracks follow the same rule among the unlocked ones: the kept track when it
                    // is still offered, else the first. With none unlocked, m_event stays null and
                    // create_lobby refuses.
                    if (chosen_event == null || event_info.id == m_event)
                    {
                        chosen_event = event_info.id;
                    }
                }
            }
            m_event = chosen_event;

            // Rows are built in screen order; each selection is the kept value's string, or null
            // when nothing is chosen.
            List<MachVListSubDataElement> rows = new List<MachVListSubDataElement>();
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(Multiplayer_MachCreateLobby.SERIES_ID, series, m_league.ToString()));
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(Multiplayer_MachCreateLobby.EVENT_SET_ID, event_sets, m_event_set != null ? m_event_set.ToString() : null));
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(Multiplayer_MachCreateLobby.EVENT_ID, events, m_event != null ? m_event.ToString() : null));
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(Multiplayer_MachCreateLobby.MAX_USERS_ID, MachDataElementUtil.CreateControlNodes(MIN_USERS, MAX_USERS, 1), m_max_users.ToString()));
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(Multiplayer_MachCreateLobby.VOICE_CHAT_ID, MachDataElementUtil.CreateBoolControlNodes(VOICE_CHAT_LABELS), m_voice_chat.ToString()));
            m_screen.DoImmediateAction("SetOptions", rows);

            // In a tournament, the fixed rows are disabled after SetOptions has given the list its
            // rows. Any selected row other than voice chat moves to the track row, the first row
            // left open.
            if (m_tournament != null)
            {
                m_screen.DoImmediateAction("SetOptionAsDisabled", Multiplayer_MachCreateLobby.SERIES_ID);
                m_screen.DoImmediateAction("SetOptionAsDisabled", Multiplayer_MachCreateLobby.EVENT_SET_ID);
                m_screen.DoImmediateAction("SetOptionAsDisabled", Multiplayer_MachCreateLobby.MAX_USERS_ID);
                if (selected_row != Multiplayer_MachCreateLobby.VOICE_CHAT_ID)
                {
                    selected_row = Multiplayer_MachCreateLobby.EVENT_ID;
                }
            }
            m_screen.DoImmediateAction("SelectOption", selected_row);
        }

        private void show_race_settings()
        {
            // The line reads the length text, "tire wear" and its text, the flags text, "stages"
            // or "no stages", then "damage" with label 1 when damage is enabled and label 0
            // otherwise.
            m_screen.DoImmediateAction("SetRaceSettings", string.Format("{0}, tire wear {1}, {2}, {3}, damage {4}",
                TrackSettingsConfig.GetRaceLengthInfo(m_race_settings.length).displayText,
                TrackSettingsConfig.GetWearFactorInfo(m_race_settings.wear).displayText,
                TrackSettingsConfig.GetFlagSettingsInfo(m_race_settings.flag).displayText,
                m_race_settings.stage ? "stages" : "no stages",
                MultiplayerUtil.DAMAGE_LABELS[MultiplayerUtil.IsDamageEnabled(m_race_settings.damage) ? 1 : 0]));
        }

        private IEnumerator adjust_race_settings()
        {
            // The settings screen gets the current settings and runs to its end before its return
            // value is read.
            var settings_handler = new Multiplayer_AdjustSettingsHandler(m_race_settings);
            yield return MachUIWindowManager.DoScreen(settings_handler);
            Multiplayer_AdjustSettingsReturn ret = settings_handler.GetReturnValue();
            // Only an accept replaces the settings, with a fresh object; cancelling keeps the old
            // ones.
            if (ret.accept)
            {
                m_race_settings = new PartialTrackSettings();
                m_race_settings.length = ret.lobbyLength;
                m_race_settings.wear = ret.lobbyWear;
                m_race_settings.flag = ret.lobbyFlag;
                m_race_settings.stage = ret.lobbyStage;
                m_race_settings.damage = ret.lobbyDamage;
                show_race_settings();
            }
        }

        /// <summary>
        /// The league is made current first, so the lobby's cars and drivers are the series'.
        /// </summary>
        private IEnumerator create_lobby()
        {
            // With no track, an error popup is shown and no request is sent; the screen stays
            // open.
            if (m_event == null)
            {
                MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_ERROR, "Create Lobby", "No track of this set is available.", "OK", string.Empty, true);
                yield return MachUIWindowManager.DoScreen(popup);
                yield break;
            }

            // The voice chat row can read on while the lobby is made without chat: when the
            // platform denies the privilege, enableChat is sent as false.
            bool enable_chat = m_voice_chat;
            if (enable_chat)
            {
                IPlatformPrivilegeChecker privileges = PlatformProxy.platformUserFeatures.GetPrivilegeChecker();
                yield return privileges.CheckPrivilege(PlatformPrivilegeTypes.VOICE_CHAT);
                enable_chat = privileges.HasPrivilege();
            }

            IEventInfo event_info = EventListUtil.GetEventInfo(m_event);
            NGMCreateLobbyParams p = new NGMCreateLobbyParams();
            p.league = m_league;
            p.eventSetId = m_event_set;
            // Outside a tournament the class is Invalid.
            p.tournamentClass = m_tournament != null ? m_tournament.TournamentClass : TournamentClass.Invalid;
            p.maxUsers = m_max_users;
            p.enableChat = enable_chat;
            p.session.eventId = m_event;
            p.session.raceLength = m_race_settings.length;
            p.session.wearFactor = m_race_settings.wear;
            p.session.flagSetting = m_race_settings.flag;
            p.session.damageMode = m_race_settings.damage;
            // With stages on, the stage config comes from the track's event info and the lap count
            // for the chosen race length; otherwise an empty config is sent.
            p.session.stageCfg = m_race_settings.stage ?
                PhysType.StageConfiguration.CreateFromEventInfo(event_info, MultiplayerUtil.GetLapCount(event_info, m_race_settings.length)) :
                PhysType.StageConfiguration.CreateEmpty();

            yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(m_league);

            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
            yield return ngm.CreateLobby(p);
            // Errors are reported through MultiplayerErrorHelper, with catch_bounce_error called
            // to flag a drop-out.
            if (ngm.HasError())
            {
                yield return MultiplayerErrorHelper.ReportErrors(ngm, catch_bounce_error);
            }
        }

        private void catch_bounce_error(INetError e)
        {
            if (e.UserShouldGetBouncedToMainMenu())
            {
                m_needs_to_drop_out = true;
            }
        }
    }
}
