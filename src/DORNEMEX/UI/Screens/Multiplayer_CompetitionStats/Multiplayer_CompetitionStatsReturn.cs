/*
 * A HandlerReturn that carries only the exit action given to its constructor and adds no fields of
 * its own.
 */
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_CompetitionStats
{
    public class Multiplayer_CompetitionStatsReturn : HandlerReturn
    {
        public Multiplayer_CompetitionStatsReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
