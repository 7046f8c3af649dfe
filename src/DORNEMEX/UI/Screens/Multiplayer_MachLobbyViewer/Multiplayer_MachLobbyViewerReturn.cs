using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_MachLobbyViewer
{
    /// <summary>
    /// At most one is set: the lobby's race has started, or the user must leave multiplayer;
    /// none means the user is no longer in the lobby.
    /// </summary>
    public class Multiplayer_MachLobbyViewerReturn : HandlerReturn
    {
        public bool go_to_race;
        public bool drop_out;

        public Multiplayer_MachLobbyViewerReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
