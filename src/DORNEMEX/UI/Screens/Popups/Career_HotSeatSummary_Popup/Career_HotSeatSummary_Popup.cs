/*
 * Plays the summary after a hot seat race: the event logo, the finishing position and the goal
 * outcome, then money and fan totals that count up from their start values with a sound on each
 * step. The handler fills the fields through immediate actions. It then runs the present
 * animations and the counting coroutines as actions, so the order of the presentation is set by
 * the handler, not here. The transitions on and off can't be skipped, while the present animations
 * and the count-ups can. Counting builds a full list of sound, text and wait blocks first and
 * gives it to the animation system as one sequence.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX;
using DORNEMEX.AudioSystem;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Popups.Career_HotSeatSummary_Popup
{
	public class Career_HotSeatSummary_Popup : AMachScreen
	{
		#region UI Members
		[SerializeField]
		private Image				m_event_logo				= null;
		[SerializeField]
		private TextMeshProUGUI 	m_finish_text				= null;
		[SerializeField]
		private GameObject 			m_money_display				= null;
		[SerializeField]
		private GameObject 			m_success_image				= null;
		[SerializeField]
		private GameObject 			m_failure_image				= null;
		[SerializeField]
		private TextMeshProUGUI 	m_success_result			= null;
		[SerializeField]
		private TextMeshProUGUI 	m_goal_value				= null;
		[SerializeField]
		private TextMeshProUGUI 	m_money_earned				= null;
		[SerializeField]
		private TextMeshProUGUI 	m_money_total				= null;
		[SerializeField]
		private TextMeshProUGUI		m_fans_gained				= null;
		[SerializeField]
		private TextMeshProUGUI 	m_fans_total				= null;
		[SerializeField]
		private MUI_ButtonPrompt	m_accept_button				= null;
		[SerializeField]
		private Animator			m_anim						= null;
		#endregion

		/// <summary>
		/// Animator state names played through DORNEMEXAnimator. The two present names are also the
		/// message names the handler sends.
		/// </summary>
		private const string ANIM_TRANSITION_ON = "TransitionOn";
		private const string ANIM_TRANSITION_OFF = "TransitionOff";
		private const string ANIM_POSITION_PRESENT = "PresentPosition";
		private const string ANIM_MONEY_FANS_PRESENT = "PresentMoneyAndFans";
		private const bool IS_NOT_SKIPPABLE = false;
		private const bool IS_SKIPPABLE = true;
		private const bool IS_NOT_LOOPING = false;
		/// <summary>
		/// No pause is added between count steps.
		/// </summary>
		private const float COUNT_WAIT_TIME = 0f;

		// Initialize Screen
		protected override void mach_init()
		{
			m_msg_handler_registry.RegisterImmediateAction<bool>("DisplayButtons", display_buttons);
			m_msg_handler_registry.RegisterImmediateAction<Sprite>("SetEvent", set_event);
			m_msg_handler_registry.RegisterImmediateAction<int>("SetFinish", set_finish);
			m_msg_handler_registry.RegisterImmediateAction<bool>("DisplayMoney", show_money);
			m_msg_handler_registry.RegisterImmediateAction<UpdateGoalParams>("SetSuccess", set_success);
			m_msg_handler_registry.RegisterImmediateAction<UpdateBasicsParams>("SetMoney", set_money);
			m_msg_handler_registry.RegisterImmediateAction<UpdateBasicsParams>("SetFans", set_fans);

			// Registered under the animation names, so DoAction("PresentPosition") plays the state
			// of the same name.
			m_msg_handler_registry.RegisterAction(ANIM_POSITION_PRESENT, present_position);
			m_msg_handler_registry.RegisterAction(ANIM_MONEY_FANS_PRESENT, present_money_and_fans);
			// CountMoney and CountFans are coroutines, and the handler starts both together.
			m_msg_handler_registry.RegisterAction<UpdateBasicsParams>("CountMoney", update_money);
			m_msg_handler_registry.RegisterAction<UpdateBasicsParams>("CountFans", update_fans);
		}

		#region overrides
		protected override System.Collections.IEnumerator mach_transition_on()
		{
			DORNEMEXAnimator transition_on = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_ON, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(transition_on, IS_NOT_SKIPPABLE);
		}

		protected override System.Collections.IEnumerator mach_transition_off()
		{
			DORNEMEXAnimator transition_off = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(transition_off, IS_NOT_SKIPPABLE);
		}
		#endregion

		#region core methods
		private void display_buttons(bool show)
		{
			m_accept_button.gameObject.SetActive(show);
		}

		private void set_event(Sprite event_logo)
		{
			m_event_logo.sprite = event_logo;
		}

		private void set_finish(int finish_pos)
		{
			// finish_pos is zero-based: a value of 0 passes 1 to MakeOrdinalString.
			m_finish_text.text = StringUtil.MakeOrdinalString(finish_pos + 1);
		}

		private System.Collections.IEnumerator present_position()
		{
			DORNEMEXAnimator present_position = new DORNEMEXAnimator(m_anim, ANIM_POSITION_PRESENT, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(present_position, IS_SKIPPABLE);
		}

		private void set_success(UpdateGoalParams goalParams)
		{
			// Exactly one of the success and failure images is active.
			m_success_image.SetActive(goalParams.succeeded);
			m_failure_image.SetActive(!goalParams.succeeded);
			m_success_result.text = (goalParams.succeeded) ? "Success" : "Incomplete";
			m_goal_value.text = goalParams.goalLabel;
		}

		private System.Collections.IEnumerator present_money_and_fans()
		{
			DORNEMEXAnimator present_money_and_fans = new DORNEMEXAnimator(m_anim, ANIM_MONEY_FANS_PRESENT, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(present_money_and_fans, IS_SKIPPABLE);
		}

		private void show_money(bool show)
		{
			m_money_display.SetActive(show);
		}

		private void set_money(UpdateBasicsParams basicsParams)
		{
			// Shows the starting total and the gain. CountMoney later walks the total up to start
			// + earned.
			m_money_total.text = StringUtil.MakeCashString(basicsParams.start);
			m_money_earned.text = "+" + StringUtil.MakeCashString(basicsParams.earned);
		}

		private System.Collections.IEnumerator update_money(UpdateBasicsParams updateParams)
		{
			int new_money = updateParams.start + updateParams.earned;
			List<IAnimatableSequenceBlock> trans_seq_list = new List<IAnimatableSequenceBlock>();
			// Steps from start + 1 toward start + earned in shrinking increments from
			// calculate_increase. Once fewer than 10 remain the step is 1, so i lands exactly on
			// new_money. If earned is 0 or less, the loop doesn't run and the sequence is empty.
			for( int i = updateParams.start + 1; i <= new_money; i += calculate_increase(i, new_money))
			{
				string new_string = StringUtil.MakeCashString(i);
				// Only the final step plays PositionPoint, and every earlier step plays
				// PositionIncrease.
				bool is_last_blip = (i == new_money);
				trans_seq_list.Add(new DORNEMEXAnimSequenceSound((is_last_blip) ? UISound.PositionPoint : UISound.PositionIncrease, !is_last_blip));
				// new_string is declared inside the loop, so each queued action writes the value
				// of its own step.
				trans_seq_list.Add(new DORNEMEXAnimSequenceAction(() => update_text(new UpdateTextParams(m_money_total, new_string))));
				trans_seq_list.Add(new DORNEMEXAnimSequenceWait(COUNT_WAIT_TIME));
			}
			// The whole count plays as one skippable sequence.
			yield return m_anim_system.PlayTransition(new DORNEMEXAnimSequence(trans_seq_list, false), IS_SKIPPABLE);
		}

		private void set_fans(UpdateBasicsParams fanParams)
		{
			// N0 formats with group separators and no decimals, following the current culture.
			m_fans_total.text = fanParams.start.ToString("N0");
			m_fans_gained.text = "+" + fanParams.earned.ToString("N0");
		}

		private System.Collections.IEnumerator update_fans(UpdateBasicsParams updateParams)
		{
			int new_fans = updateParams.start + updateParams.earned;
			List<IAnimatableSequenceBlock> trans_seq_list = new List<IAnimatableSequenceBlock>();
			// Uses the same stepping as update_money, applied to the fan count.
			for (int i = updateParams.start + 1; i <= new_fans; i += calculate_increase(i, new_fans))
			{
				string new_string = i.ToString("N0");
				bool is_last_blip = (i == new_fans);
				trans_seq_list.Add(new DORNEMEXAnimSequenceSound((is_last_blip) ? UISound.PositionPoint : UISound.PositionIncrease, !is_last_blip));
				trans_seq_list.Add(new DORNEMEXAnimSequenceAction(() => update_text(new UpdateTextParams(m_fans_total, new_string))));
				trans_seq_list.Add(new DORNEMEXAnimSequenceWait(COUNT_WAIT_TIME));
			}
			yield return m_anim_system.PlayTransition(new DORNEMEXAnimSequence(trans_seq_list, false), IS_SKIPPABLE);
		}
		#endregion

		#region Animation Methods
		/// <summary>
		/// Plays a single PositionIncrease tick.
		/// </summary>
		private void AnimTrigPlayTik()
		{
			DORNEMEXAudio.PlayUISound(UISound.PositionIncrease);
		}

		private void update_text(UpdateTextParams text_params)
		{
			text_params.txt.text = text_params.txtVal;
		}

		/// <summary>
		/// Step size is (target - current) / 5 in integer arithmetic, never less than 1. For
		/// example, with start 100 and earned 50, i goes 101, 110, 118, 124, 129, 133, 136, 138,
		/// 140, 142, 143, then by 1 up to 150.
		/// </summary>
		private int calculate_increase(int current, int target)
		{
			const int WANT_VALS = 5;
			int increase = Mathf.CeilToInt((target - current) / WANT_VALS);
			return (increase > 1) ? increase : 1;
		}
		#endregion

		/// <summary>
		/// Pairs a text field with the string that update_text writes into it.
		/// </summary>
		private class UpdateTextParams
		{
			public TextMeshProUGUI txt;
			public string txtVal;
			public UpdateTextParams(TextMeshProUGUI t, string txt_val)
			{
				txt = t;
				txtVal = txt_val;
			}
		}
	}
}
