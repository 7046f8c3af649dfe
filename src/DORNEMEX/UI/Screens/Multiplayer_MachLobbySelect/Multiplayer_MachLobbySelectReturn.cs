using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_MachLobbySelect
{
    /// <summary>
    /// At most one is set: the user asked to make a lobby, joined one, or must leave
    /// multiplayer; none means the user backed out.
    /// </summary>
    public class Multiplayer_MachLobbySelectReturn : HandlerReturn
    {
        public bool create_lobby;
        public bool joined_lobby;
        public bool drop_out;

        public Multiplayer_MachLobbySelectReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
