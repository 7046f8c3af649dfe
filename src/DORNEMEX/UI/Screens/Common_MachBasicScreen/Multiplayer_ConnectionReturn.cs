using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_MachBasicScreen
{
    public class Multiplayer_ConnectionReturn : HandlerReturn
    {
        /// <summary>
        /// True when the user is signed in to the game server and may go on into multiplayer.
        /// </summary>
        public bool connected;

        public Multiplayer_ConnectionReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
