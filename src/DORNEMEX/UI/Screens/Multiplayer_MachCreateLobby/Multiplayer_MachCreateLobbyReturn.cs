using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_MachCreateLobby
{
    public class Multiplayer_MachCreateLobbyReturn : HandlerReturn
    {
        /// <summary>
        /// A network error sends the user out of multiplayer.
        /// </summary>
        public bool needs_to_drop_out;

        public Multiplayer_MachCreateLobbyReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
