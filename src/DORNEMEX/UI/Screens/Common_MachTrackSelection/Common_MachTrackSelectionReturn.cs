/*
 * Carries the track selection result: the exit action, the next state, which defaults to BACK, and
 * the chosen event.
 */
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_MachTrackSelection
{
    public class Common_MachTrackSelectionReturn : HandlerReturn
    {
        public enum STATE
        {
            NONE = 0
            , BACK
            , ACCEPT
            , SETTINGS
            , TIME
            , CHALLENGE
            , OPTIONS
            , COMPETITION
            , GOTO_STORE
        }

        public Common_MachTrackSelectionReturn(HandlerAction action_to_exit)
            : base(action_to_exit) { }

        public int scenarioIdx = -1;
        public STATE next_state = STATE.BACK;
        public EventId eventID;

        /// <summary>
        /// Only ACCEPT and COMPETITION count as going to a race. The handler pushes the pre-race
        /// fade for those two states.
        /// </summary>
        public static bool IsGoingToRace(STATE s)
        {
            switch (s)
            {
                case STATE.ACCEPT:
                case STATE.COMPETITION:
                    return true;
                default:
                    return false;
            }
        }
    }
}
