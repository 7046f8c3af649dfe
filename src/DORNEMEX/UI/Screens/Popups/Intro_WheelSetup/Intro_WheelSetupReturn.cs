/*
 * Result of the wheel setup popup: the exit action plus an accept flag.
 */
using DORNEMEX.UI.MachUI;
namespace DORNEMEX.UI.Screens.Popups.Intro_WheelSetup
{
	public class Intro_WheelSetupReturn : HandlerReturn
	{
        public bool accept;

		public Intro_WheelSetupReturn(HandlerAction action_to_exit) : base(action_to_exit)
		{}
	}
}
