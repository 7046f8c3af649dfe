/*
 * Reads the incentive result from the current career progress, hands it to the screen, and closes
 * on accept or cancel, reporting HA_ACCEPT either way.
 */
using System.Collections;

using DORNEMEX.GameState;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Popups.Career_IncentiveComplete_Popup
{
	public class Career_IncentiveComplete_PopupReturn : HandlerReturn
	{
		public Career_IncentiveComplete_PopupReturn(HandlerAction action_to_exit) : base(action_to_exit)
		{

		}
	}

	public class Career_IncentiveComplete_PopupHandler : AMachScreenHandler<Career_IncentiveComplete_PopupReturn>
	{
		public Career_IncentiveComplete_PopupHandler(HandlerAction action_to_enter) : base(typeof(Career_IncentiveComplete_Popup).ToString(), action_to_enter)
		{

		}

		protected override void mach_init()
		{
			// The success flag comes from the result itself and is passed on as wasSuccessful.
			IncentiveResultDisplay result = get_career_progress().GetIncentiveResult();
			m_screen.DoImmediateAction("SetDisplay", new IncentiveCompleteDisplayParams(result, result.success));
		}

		protected override IEnumerator mach_update()
		{
			bool exit = false;
			while(exit == false)
			{
				// Both buttons close the popup with the same return value.
				if (m_input_state.ACCEPT_BTN || m_input_state.CANCEL_BTN)
				{
					SetReturnValue(new Career_IncentiveComplete_PopupReturn(HandlerAction.HA_ACCEPT));
					exit = true;
				}

				yield return null;
			}
		}

		protected override IEnumerator mach_transition_off()
		{
			// Leaving this popup never blocks on its transition off.
			this.m_should_block_on_transtion_off = false;
			yield return base.mach_transition_off();
		}

		public override Career_IncentiveComplete_PopupReturn GetExitValue()
		{
			return new Career_IncentiveComplete_PopupReturn(HandlerAction.HA_EXIT);
		}

		private ICareerProgress get_career_progress()
		{
			// Career progress is fetched through GSProxy.gameState on each call.
			ICareerProgress current_career = GSProxy.gameState.GetCareerProgress();
			return current_career;
		}
	}
}
