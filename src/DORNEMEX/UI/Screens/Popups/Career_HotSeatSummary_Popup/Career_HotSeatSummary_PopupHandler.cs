/*
 * Drives the hot seat summary popup through a fixed timeline. mach_init pushes the race result
 * into the screen. mach_update waits for the transition on, then presents the position, then money
 * and fans, and counts both up together. Only then does it show the button prompt and wait for
 * accept or cancel. All waits use WaitForSecondsRealtime, so they don't depend on Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.UI;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;

namespace DORNEMEX.UI.Screens.Popups.Career_HotSeatSummary_Popup
{
	public class Career_HotSeatSummary_PopupReturn : HandlerReturn
	{
		public Career_HotSeatSummary_PopupReturn(HandlerAction action_to_exit) : base(action_to_exit)
		{

		}
	}

	public class Career_HotSeatSummary_PopupHandler : AMachScreenHandler<Career_HotSeatSummary_PopupReturn>
	{
		private HotSeatOfferDisplay m_hot_seat_result;
		/// <summary>
		/// All three delays are in seconds of real time.
		/// </summary>
		private const float TRANSITION_DONE_WAIT_TIME = 0.9f;
		private const float RESPONSE_DELAY = 0.9f;
		private const float PRESENTATION_DELAY = 0.5f;

		public Career_HotSeatSummary_PopupHandler(HotSeatOfferDisplay hot_seat_result, HandlerAction action_to_enter) : base(typeof(Career_HotSeatSummary_Popup).ToString(), action_to_enter)
		{
			m_hot_seat_result = hot_seat_result;
		}

		protected override void mach_init()
		{
			m_screen.DoImmediateAction("SetEvent", m_hot_seat_result.eventInfo.eventLogo);
			m_screen.DoImmediateAction("SetFinish", m_hot_seat_result.finishResult);
			m_screen.DoImmediateAction("SetSuccess", new UpdateGoalParams(m_hot_seat_result.success, StringUtil.MakeGoalDescription(m_hot_seat_result.finishPosGoal, false)));
			// Earned amounts are finish minus start. A drop gives a negative gain, and the
			// count-up then adds no steps.
			m_screen.DoImmediateAction("SetMoney", new UpdateBasicsParams(m_hot_seat_result.moneyStart, m_hot_seat_result.moneyFinish - m_hot_seat_result.moneyStart));
			m_screen.DoImmediateAction("SetFans", new UpdateBasicsParams(m_hot_seat_result.fanStart, m_hot_seat_result.fanFinish - m_hot_seat_result.fanStart));

			base.mach_init();
		}

		protected override IEnumerator mach_transition_on()
		{
			// The prompt is hidden before the transition on, so it appears only after the counts
			// finish.
			m_screen.DoImmediateAction("DisplayButtons", false);
			yield return base.mach_transition_on();
		}

		protected override IEnumerator mach_update()
		{
			// Wait for transition on to be done
			yield return new WaitForSecondsRealtime(TRANSITION_DONE_WAIT_TIME);

			yield return m_screen.DoAction("PresentPosition");

			yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);

			yield return m_screen.DoAction("PresentMoneyAndFans");

			yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);

			// The money and fan counts are started together through ParallelCoroutine.
			List<IEnumerator> update_list = new List<IEnumerator>();
			update_list.Add(m_screen.DoAction("CountMoney", new UpdateBasicsParams(m_hot_seat_result.moneyStart, m_hot_seat_result.moneyFinish - m_hot_seat_result.moneyStart)));
			update_list.Add(m_screen.DoAction("CountFans", new UpdateBasicsParams(m_hot_seat_result.fanStart, m_hot_seat_result.fanFinish - m_hot_seat_result.fanStart)));
			yield return ParallelCoroutine.StartCoroutine(update_list);
			yield return new WaitForSecondsRealtime(PRESENTATION_DELAY);

			// After the counts, the prompt waits PRESENTATION_DELAY plus RESPONSE_DELAY, 1.4
			// seconds in all.
			yield return new WaitForSecondsRealtime(RESPONSE_DELAY);
			m_screen.DoImmediateAction("DisplayButtons", true);
			// The return value is set before input is read, so accept and cancel both give
			// HA_UNPRESENT.
			SetReturnValue(new Career_HotSeatSummary_PopupReturn(HandlerAction.HA_UNPRESENT));
			bool should_exit = false;
			while (should_exit == false)
			{
				if(m_input_state.ACCEPT_BTN || m_input_state.CANCEL_BTN)
				{
					should_exit = true;
				}
				yield return null;
			}
		}

		protected override IEnumerator mach_transition_off()
		{
			yield return base.mach_transition_off();
		}

		public override Career_HotSeatSummary_PopupReturn GetExitValue()
		{
			// Reports HA_EXIT when the handler is exited rather than answered.
			return new Career_HotSeatSummary_PopupReturn(HandlerAction.HA_EXIT);
		}
	}
}
