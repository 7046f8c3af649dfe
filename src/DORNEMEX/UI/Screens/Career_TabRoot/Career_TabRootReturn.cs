/*
 * Holds the result of the career tab root. It records which destination was chosen as a
 * ReturnValue, together with an integer value for that choice.
 */
using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;
using DORNEMEX.AudioSystem;
using DORNEMEX.Utility;
using DORNEMEX.UI.Elements.MachElements;
using static DORNEMEX.UI.Screens.Career_TabRoot.Career_TabRootReturn;

namespace DORNEMEX.UI.Screens.Career_TabRoot
{
    public class Career_TabRootReturn : HandlerReturn
    {
        public ReturnValue selection;
        public int selection_value;

        /// <summary>
        /// These are the possible destinations after leaving the tab root. NONE is the last member.
        /// </summary>
        public enum ReturnValue
        {
            EXIT,
            RACE,
            SIM_RACE,
            GARAGE,
            TEAM_PICKS,
            POST_SEASON,
            EVENT,
            CHARACTER_CREATOR,
            PAINTKIT,
            OPTIONS,
            NONE
        }

        public Career_TabRootReturn(HandlerAction action_to_exit) : base(action_to_exit)
        {
        }
    }
}
