using System.Collections;

using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.MachPopup;

namespace DORNEMEX.UI.Screens.Common_MachBasicScreen
{
    /// <summary>
    /// Connects to the game server as multiplayer is entered. The platform must first grant the
    /// user the multiplayer privilege; without it nothing is sent to the server. A failed
    /// connection is reported with the net model's errors, and the user stays out of
    /// multiplayer.
    /// </summary>
    public class Multiplayer_ConnectionHandler : AMachScreenHandler<Multiplayer_ConnectionReturn>
    {
        public Multiplayer_ConnectionHandler() : base(typeof(Common_MachBasicScreen).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        /// <summary>
        /// A waiting screen; nothing to come back to.
        /// </summary>
        protected override bool m_uses_screen_history_system
        {
            get { return false; }
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction("SetTitle", "Online Multiplayer");
            m_screen.DoImmediateAction("SetMessage", "Connecting to the multiplayer service...");
            m_screen.DoImmediateAction("ShowBusy", true);
        }

        protected override IEnumerator mach_update()
        {
            IPlatformPrivilegeChecker privileges = PlatformProxy.platformUserFeatures.GetPrivilegeChecker();
            yield return privileges.CheckPrivilege(PlatformPrivilegeTypes.MULTIPLAYER);
            if (!privileges.HasPrivilege())
            {
                m_screen.DoImmediateAction("ShowBusy", false);
                MachPopupHandler popup = new MachPopupHandler(HandlerAction.HA_ERROR, "Online Multiplayer",
                    "You do not have permission to play online.", "OK", string.Empty, true);
                yield return MachUIWindowManager.DoScreen(popup);
                exit(false);
                yield break;
            }

            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
            yield return ngm.Connect();

            m_screen.DoImmediateAction("ShowBusy", false);
            if (!ngm.IsConnected())
            {
                yield return MultiplayerErrorHelper.ReportErrors(ngm, null);
            }
            exit(ngm.IsConnected());
        }

        public override Multiplayer_ConnectionReturn GetExitValue()
        {
            return new Multiplayer_ConnectionReturn(HandlerAction.HA_EXIT);
        }

        private void exit(bool connected)
        {
            Multiplayer_ConnectionReturn ret = new Multiplayer_ConnectionReturn(connected ? HandlerAction.HA_ACCEPT : HandlerAction.HA_BACK);
            ret.connected = connected;
            SetReturnValue(ret);
        }
    }
}
