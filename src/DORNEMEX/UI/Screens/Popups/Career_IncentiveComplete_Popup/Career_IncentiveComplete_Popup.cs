/*
 * Shows the outcome of a sponsor goal contract: the team logo, a title and body blurb chosen by
 * success or expiry, and the contract's goal details through IncentiveContractDisplay. The screen
 * registers one immediate action, SetDisplay, which the handler calls once with the result.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Popups.Career_IncentiveComplete_Popup
{
	public class Career_IncentiveComplete_Popup : AMachScreen
	{
		#region UI Members
		[SerializeField]
		private Image						m_title_image		= null;
		[SerializeField]
		private TextMeshProUGUI 			m_title_text		= null;
		[SerializeField]
		private TextMeshProUGUI 			m_body_text			= null;
		[SerializeField]
		private IncentiveContractDisplay 	m_incentive_display	= null;
		[SerializeField]
		private MUI_ButtonPrompt			m_a_button			= null;
		#endregion

		/// <summary>
		/// Filled in mach_init. The text uses a TextMeshPro style tag named Accent for emphasis.
		/// </summary>
		private string SUCCESS_BLURB = "";
		private string FAILURE_BLURB = "";

		private const string SUCCESS_TITLE = "Sponsor Goal Completed";
		private const string FAILURE_TITLE = "Sponsor Goal Expired";
		private const string A_BUTTON = "Continue";
	
		// Initialize Screen
		protected override void mach_init()
		{
			SUCCESS_BLURB = "\"You have <style=\"Accent\">successfully completed</style> your Sponsor Goal contract! Keep up the good work!\"";
			FAILURE_BLURB = "\"You were unable to complete the <style=\"Accent\">goal requirement</style> of your chosen Sponsor Goal contract. You will receive no payout. Better luck next time!\"";
			m_msg_handler_registry.RegisterImmediateAction<IncentiveCompleteDisplayParams>("SetDisplay", set_display);
		}

		#region Helper Methods
		private void set_display(IncentiveCompleteDisplayParams display_params)
		{
			IncentiveResultDisplay result = display_params.incentiveResultDisplay;

			// General things
			m_title_image.sprite = result.teamLogo;
			m_a_button.SetButtonPromptText(A_BUTTON);

			// Success v Failure
			m_title_text.text = (display_params.wasSuccessful) ? SUCCESS_TITLE : FAILURE_TITLE;
			m_body_text.text = (display_params.wasSuccessful) ? SUCCESS_BLURB : FAILURE_BLURB;

			// Display Incentive Info
			DORNEMEX.GameState.IncentiveGoalDisplay current_goal_display = display_params.incentiveResultDisplay.goals[0].currentGoal;
			// The race count, description and performance history come from the goal, while the
			// total races and payout come from the result itself.
			m_incentive_display.SetData(current_goal_display.numberOfRaces, current_goal_display.goalDescription, display_params.incentiveResultDisplay.numberOfRaces, current_goal_display.performanceHistory, display_params.incentiveResultDisplay.payout, display_params.wasSuccessful);
		}
		#endregion
	}
}
