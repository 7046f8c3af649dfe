/*
 * Keeps the user in a joined lobby and checks the connection once a frame, in a fixed order:
 * errors first, then whether the connection is gone, then whether a race newer than the one
 * counted on entry is running; only then come the display and input. Display updates go through
 * refresh_display, which remembers the lobby info, users and host flag it last showed and skips
 * the screen when none of them changed. Host changes to the track or race settings start from
 * session_of on the current lobby info; one field is edited, stages are rebuilt by stages_for, and
 * the result is sent with ConfigureSession, so untouched settings go back as they were. exit
 * carries m_drop_out and whether to go to the race.
 */
using System.Collections;
using System.Collections.Generic;

using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Multiplayer_MachCreateLobby;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.Screens.Popups.Multiplayer_AdjustSettings;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Multiplayer_MachLobbyViewer
{
    /// <summary>
    /// The user waits in the lobby until its next race starts, then goes to it. A race already
    /// running as the user comes in is not theirs: they wait for the one after. The host starts
    /// the race with accept (once no race runs), changes the track with left and right (within
    /// the lobby's track set, unless the set has a single event) and the race settings with the
    /// first alt button. Up and down move through the users. Cancel, once confirmed, leaves the
    /// lobby. A lost lobby ends the screen; an error that bounces the user ends multiplayer.
    /// </summary>
    public class Multiplayer_MachLobbyViewerHandler : AMachScreenHandler<Multiplayer_MachLobbyViewerReturn>
    {
        /// <summary>
        /// The lobby's race count when the screen opened. The user is sent to a race only when a
        /// race is running and the count is higher than this.
        /// </summary>
        private int m_race_count_on_enter;
        /// <summary>
        /// The values last passed to the screen. refresh_display compares against them to decide
        /// whether to redraw.
        /// </summary>
        private INetLobby m_shown_info;
        private IList<INetUser> m_shown_users;
        private bool m_shown_as_host;
        /// <summary>
        /// Set by catch_bounce_error while errors are reported; once it is true, the update leaves
        /// with HA_ERROR.
        /// </summary>
        private bool m_drop_out;

        public Multiplayer_MachLobbyViewerHandler() : base(typeof(Multiplayer_MachLobbyViewer).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        /// <summary>
        /// The race the user goes to: one started after they came into the lobby.
        /// </summary>
        public static bool IsNewRaceRunning(INetLobby info, int race_count_on_enter)
        {
            // Example: the user enters at race count 3 while race 3 is running. 3 is not above 3,
            // so they wait; when the count reaches 4 with a race running, this returns true.
            return info.isRaceRunning && info.raceCount > race_count_on_enter;
        }

        protected override void mach_init()
        {
            INetGameConnection conn = GSProxy.gameState.GetNetGameModel().Connection();
            // Without a connection nothing is counted or shown, and the update then leaves at once
            // with HA_BACK.
            if (conn != null)
            {
                m_race_count_on_enter = conn.GetInfo().raceCount;
                refresh_display(conn);
            }
        }

        protected override IEnumerator mach_update()
        {
            while (true)
            {
                INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
                if (ngm.HasError())
                {
                    // ReportErrors calls catch_bounce_error for each error. Only a bounce ends the
                    // screen; other errors are just shown.
                    yield return MultiplayerErrorHelper.ReportErrors(ngm, catch_bounce_error);
                    if (m_drop_out)
                    {
                        exit(HandlerAction.HA_ERROR, false);
                        yield break;
                    }
                }

                INetGameConnection conn = ngm.Connection();
                // A lost connection ends the screen with no flag set.
                if (conn == null)
                {
                    exit(HandlerAction.HA_BACK, false);
                    yield break;
                }

                INetLobby info = conn.GetInfo();
                // Checked before input, so a new race takes precedence over anything pressed on
                // the same frame.
                if (IsNewRaceRunning(info, m_race_count_on_enter))
                {
                    exit(HandlerAction.HA_ACCEPT, true);
                    yield break;
                }
                // Called every frame, but refresh_display returns early when nothing has changed.
                refresh_display(conn);

                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.ACCEPT_BTN && conn.IsHost() && !info.isRaceRunning)
                {
                    ClearInput();
                    // Accept needs the host and no running race, the same rule that decides
                    // whether the start button is shown. The loop then carries on, and
                    // IsNewRaceRunning picks up the started race on a later pass.
                    yield return conn.StartRace();
                }
                else if ((m_input_state.LEFT || m_input_state.RIGHT) && conn.IsHost())
                {
                    // Right moves one track forward and left one track back. For anyone but the
                    // host, left and right do nothing here.
                    change_event(conn, m_input_state.RIGHT ? 1 : -1);
                }
                else if (m_input_state.ALT1_BTN && conn.IsHost())
                {
                    ClearInput();
                    // Only the host gets the settings popup; the alt button does nothing for other
                    // users.
                    yield return adjust_settings(conn);
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_CONFIRM, "Leave Lobby",
                        "Do you want to leave this lobby?", "Leave", "Stay", true);
                    yield return MachUIWindowManager.DoScreen(popup);
                    // Choosing Stay keeps the loop going. Only Leave calls LeaveLobby before
                    // exiting.
                    if (popup.GetReturnValue().Accepted())
                    {
                        ngm.LeaveLobby();
                        exit(HandlerAction.HA_BACK, false);
                        yield break;
                    }
                }
                yield return null;
            }
        }

        public override Multiplayer_MachLobbyViewerReturn GetExitValue()
        {
            return new Multiplayer_MachLobbyViewerReturn(HandlerAction.HA_EXIT);
        }

        private void exit(HandlerAction action, bool go_to_race)
        {
            Multiplayer_MachLobbyViewerReturn ret = new Multiplayer_MachLobbyViewerReturn(action);
            // go_to_race is true only on the exit taken when a new race is running.
            ret.go_to_race = go_to_race;
            ret.drop_out = m_drop_out;
            SetReturnValue(ret);
        }

        private void catch_bounce_error(INetError e)
        {
            if (e.UserShouldGetBouncedToMainMenu())
            {
                m_drop_out = true;
            }
        }

        /// <summary>
        /// The screen is told only what the game server changed since it was last shown.
        /// </summary>
        private void refresh_display(INetGameConnection conn)
        {
            INetLobby info = conn.GetInfo();
            IList<INetUser> users = conn.GetUsers();
            bool is_host = conn.IsHost();
            // These are reference comparisons. A redraw happens only when the connection returns a
            // different info or users object, or when the host flag flips.
            if (info == m_shown_info && users == m_shown_users && is_host == m_shown_as_host)
            {
                return;
            }

            // The host's verified mark comes from the user flagged as host in the users list, not
            // from the lobby info.
            m_screen.DoImmediateAction("SetHost", new VerifiedNameInfo(info.hostName, is_verified_host(users)));
            m_screen.DoImmediateAction("SetEventSettings", new EventSettingsDisplayInfo(info.eventId, info.raceLength, info.wearFactor, MultiplayerUtil.IsDamageEnabled(info.damageMode)));
            // The user list is sent only when its object has changed; a change to the info alone
            // skips this call.
            if (users != m_shown_users)
            {
                m_screen.DoImmediateAction("UpdateUsers", new UserUpdateData(users));
            }

            string status;
            // A running race is checked first, so even the host sees the wait message, and no
            // start button, while it runs.
            if (info.isRaceRunning)
            {
                status = "A race is under way. You will race in the next one.";
            }
            else if (is_host)
            {
                status = "Start the race when everyone is ready.";
            }
            else
            {
                status = "Waiting for the host to start the race.";
            }
            m_screen.DoImmediateAction("SetCountdown", new CountdownDisplayInfo(status, null));

            bool can_start = is_host && !info.isRaceRunning;
            m_screen.DoImmediateAction("SetStartButton", can_start ? new ButtonDisplayInfo("Start Race") : new ButtonDisplayInfo());
            m_screen.DoImmediateAction("SetSettingsButton", is_host ? new ButtonDisplayInfo("Race Settings") : new ButtonDisplayInfo());

            // Stored only after every screen call, so the next frame compares against what was
            // actually sent.
            m_shown_info = info;
            m_shown_users = users;
            m_shown_as_host = is_host;
        }

        private static bool is_verified_host(IList<INetUser> users)
        {
            // The first user flagged as host decides the result. With no host in the list, the
            // host counts as unverified.
            foreach (INetUser u in users)
            {
                if (u.isHost)
                {
                    return u.isVerifiedUser;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves to the next or previous unlocked track of the lobby's set, round the end.
        /// </summary>
        private void change_event(INetGameConnection conn, int dir)
        {
            INetLobby info = conn.GetInfo();
            IEventSet event_set = MultiplayerUtil.FindEventSetGivenId(info.league, info.eventSetId);
            // With no set, or a set locked to a single event, the track stays as it is.
            if (event_set == null || event_set.ShouldLockToSingleEvent())
            {
                return;
            }

            List<IEventInfo> events = Multiplayer_MachCreateLobbyHandler.GetUnlockedEvents(event_set);
            // With fewer than two unlocked tracks there is nothing to switch to.
            if (events.Count < 2)
            {
                return;
            }
            int idx = events.FindIndex(e => e.id == info.eventId);
            // Adding the count before the modulo keeps the index from going negative. Example with
            // 4 tracks: index 0 moving left gives (0 - 1 + 4) % 4 = 3, the last track; index 3
            // moving right gives 7 % 4 = 0. If the current track is not in the list, FindIndex
            // gives -1 and right lands on 0.
            idx = (idx + dir + events.Count) % events.Count;

            NGMSessionConfigureParams p = session_of(info);
            p.eventId = events[idx].id;
            // Stages are rebuilt for the new track, and stay on if the lobby currently has more
            // than one stage.
            p.stageCfg = stages_for(p.eventId, p.raceLength, info.stageCfg.stage_cnt > 1);
            conn.ConfigureSession(p);
        }

        private IEnumerator adjust_settings(INetGameConnection conn)
        {
            INetLobby info = conn.GetInfo();
            PartialTrackSettings settings = new PartialTrackSettings();
            settings.length = info.raceLength;
            settings.wear = info.wearFactor;
            settings.flag = info.flagSetting;
            // Stages count as on when the lobby has more than one stage.
            settings.stage = info.stageCfg.stage_cnt > 1;
            settings.damage = info.damageMode;

            var settings_handler = new Multiplayer_AdjustSettingsHandler(settings);
            yield return MachUIWindowManager.DoScreen(settings_handler);
            Multiplayer_AdjustSettingsReturn ret = settings_handler.GetReturnValue();
            // Nothing is sent if the popup was declined, or if the connection changed or went away
            // while the popup was up.
            if (!ret.accept || GSProxy.gameState.GetNetGameModel().Connection() != conn)
            {
                yield break;
            }

            // Built from fresh lobby info rather than the info read before the popup, so a change
            // made while the popup was up is kept.
            NGMSessionConfigureParams p = session_of(conn.GetInfo());
            p.raceLength = ret.lobbyLength;
            p.wearFactor = ret.lobbyWear;
            p.flagSetting = ret.lobbyFlag;
            p.damageMode = ret.lobbyDamage;
            // Stages follow the current track and the newly chosen race length.
            p.stageCfg = stages_for(p.eventId, p.raceLength, ret.lobbyStage);
            conn.ConfigureSession(p);
        }

        private static NGMSessionConfigureParams session_of(INetLobby info)
        {
            // Copies every setting that can be configured, so callers overwrite only what they
            // change.
            NGMSessionConfigureParams p = new NGMSessionConfigureParams();
            p.eventId = info.eventId;
            p.raceLength = info.raceLength;
            p.wearFactor = info.wearFactor;
            p.flagSetting = info.flagSetting;
            p.damageMode = info.damageMode;
            p.stageCfg = info.stageCfg;
            return p;
        }

        /// <summary>
        /// Stages follow the event's laps at the race length; without them the race is one stage.
        /// </summary>
        private static PhysType.StageConfiguration stages_for(EventId event_id, TrackSettingsConfig.RaceLengthType race_length, bool stages)
        {
            if (!stages)
            {
                // No stages means an empty configuration, which is a single-stage race.
                return PhysType.StageConfiguration.CreateEmpty();
            }
            IEventInfo event_info = EventListUtil.GetEventInfo(event_id);
            // The event and its lap count at this race length are both passed in to build the
            // stages.
            return PhysType.StageConfiguration.CreateFromEventInfo(event_info, MultiplayerUtil.GetLapCount(event_info, race_length));
        }
    }
}
