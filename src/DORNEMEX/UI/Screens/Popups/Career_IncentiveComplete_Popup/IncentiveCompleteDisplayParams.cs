/*
 * Bundles an incentive result with its success flag for the screen's SetDisplay action. The
 * handler passes result.success as the flag.
 */
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Popups.Career_IncentiveComplete_Popup
{
	public struct IncentiveCompleteDisplayParams
	{
		public IncentiveResultDisplay incentiveResultDisplay;
		public bool wasSuccessful;

		public IncentiveCompleteDisplayParams(IncentiveResultDisplay incentive_result_display, bool success)
		{
			incentiveResultDisplay = incentive_result_display;
			wasSuccessful = success;
		}
	}
}
