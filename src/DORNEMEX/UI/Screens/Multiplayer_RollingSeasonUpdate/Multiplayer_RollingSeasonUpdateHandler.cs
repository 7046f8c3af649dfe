/*
 * Drives the rolling season screen: on transition it finds the local user in the current
 * connection and passes their name and participant id to the screen, then waits for accept or a
 * two-second timeout. Any error on the net game model is reported through MultiplayerErrorHelper
 * and ends the screen. retVal is the shared result: it starts as HA_ERROR with disconnected set,
 * is replaced by an HA_ACCEPT result with disconnected cleared on a normal finish, and gets
 * drop_out when an error bounces the user to the main menu.
 */
using System.Collections;

using UnityEngine;

using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Multiplayer_RollingSeasonUpdate
{
    public class Multiplayer_RollingSeasonUpdateReturn : HandlerReturn
    {
        public bool drop_out = false;
        /// <summary>
        /// Stays true on every exit path except accept or timeout in mach_update.
        /// </summary>
        public bool disconnected = true;
        public Multiplayer_RollingSeasonUpdateReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }

    public class Multiplayer_RollingSeasonUpdateHandler : AMachScreenHandler<Multiplayer_RollingSeasonUpdateReturn>
    {
        private bool m_should_exit;
        private Multiplayer_RollingSeasonUpdateReturn retVal = new Multiplayer_RollingSeasonUpdateReturn(HandlerAction.HA_ERROR);

        public Multiplayer_RollingSeasonUpdateHandler() : base(typeof(Multiplayer_RollingSeasonUpdate).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        #region MACH_OVERRIDES
        protected override IEnumerator mach_transition_on()
        {
            // Set first so an early exit with no model, connection or local user still leaves the
            // HA_ERROR result in place.
            SetReturnValue(retVal);

            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();

            // Each failure path only flags exit; the screen is then never given a user, and the
            // loop in mach_update does not run.
            if (ngm == null)
            {
                exit();
            } else if (!ngm.HasError())
            {
                INetGameConnection connection = get_connection();
                if(connection == null)
                {
                    exit();
                } else
                {
                    INetUser userToFind = MultiplayerUtil.FindLocalUser(connection.GetUsers());
                    if(userToFind == null)
                    {
                        exit();
                    } else
                    {
                        m_screen.DoImmediateAction<RollingSeason_User_Name>("SetUserName", new RollingSeason_User_Name(userToFind.name, userToFind.isVerifiedUser));
                        m_screen.DoImmediateAction<ParticipantId>("InitializeScreen", userToFind.participantId);
                    }
                }
            }

            yield return base.mach_transition_on();

            // Errors present up front skip the screen setup and are reported only after the
            // transition has played.
            if (ngm != null && ngm.HasError())
            {
                yield return handle_mp_errors(ngm);
            }

            SetReturnValue(retVal);
        }

        protected override IEnumerator mach_update()
        {
            float wait_time = 2.0f;

            // wait_time starts at 2 seconds and drops by each frame's delta, so with no input the
            // screen accepts itself about two seconds after updating begins.
            while (true && !m_should_exit)
            {
                wait_time -= Time.deltaTime;

                if (m_input_state.ACCEPT_BTN || wait_time <= 0)
                {
                    m_should_exit = true;

                    retVal = new Multiplayer_RollingSeasonUpdateReturn(HandlerAction.HA_ACCEPT);
                    retVal.disconnected = false;
                    SetReturnValue(retVal);
                }

                // Still checked on the accepting frame, so an error pending then is reported and
                // can mark drop_out on the new HA_ACCEPT result.
                var ngm = GSProxy.gameState.GetNetGameModel();
                if (ngm == null)
                {
                    exit();
                }
                else if (ngm.HasError())
                {
                    yield return handle_mp_errors(ngm);
                } else
                {
                    yield return null;
                }
            }
        }

        public override Multiplayer_RollingSeasonUpdateReturn GetExitValue()
        {
            return new Multiplayer_RollingSeasonUpdateReturn(HandlerAction.HA_EXIT);
        }

        private static INetGameConnection get_connection()
        {
            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();

            return ngm == null ? null : ngm.Connection();
        }

        #endregion
        private void exit()
        {
            m_should_exit = true;
        }

        private IEnumerator handle_mp_errors(INetGameModel ngm)
        {
            yield return MultiplayerErrorHelper.ReportErrors(ngm, catch_bounce_error);

            // Unlike the tab root, any reported error ends this screen, whether or not it bounced
            // the user.
            m_should_exit = true;

            if (retVal.drop_out)
            {
                SetReturnValue(retVal);
            }
        }

        private void catch_bounce_error(INetError e)
        {
            if (e.UserShouldGetBouncedToMainMenu())
            {
                retVal.drop_out = true;
            }
        }
    }
}
