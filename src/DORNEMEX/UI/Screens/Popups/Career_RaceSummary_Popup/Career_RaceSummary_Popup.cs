/*
 * Unity screen that renders the race summary. It registers named handlers for the summary handler
 * to call: immediate ones fill text, the incentive strip and the wear bars, and coroutine ones
 * fire Animator triggers through m_anim_system or count numbers up. Names must match the strings
 * the handler sends, and several animation trigger constants double as those message names. Money
 * and fan totals count up through a sequence of sound, text-update and wait blocks whose step size
 * shrinks near the target. Chassis wear first shows the before-race values, then animates the wear
 * bars in parallel toward the after-race values.
 */
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using System.Collections;
using System.Collections.Generic;
using TMPro;

namespace DORNEMEX.UI.Screens.Popups.Career_RaceSummary_Popup
{
	public class Career_RaceSummary_Popup : AMachScreen
	{
		//Title
		[SerializeField]
		private TextMeshProUGUI m_title_text;
		//Finish Pos
		[SerializeField]
		private TextMeshProUGUI m_finish_text;
		//Incentive
		[SerializeField]
		private OrderedImageDisplay m_incentive_display;
		//Money
		[SerializeField]
		private TextMeshProUGUI m_money_earned;
		[SerializeField]
		private TextMeshProUGUI m_money_total;
		//Fans
		[SerializeField]
		private TextMeshProUGUI m_fans_gained;
		[SerializeField]
		private TextMeshProUGUI m_fans_total;
		//Damage State
		[SerializeField]
		private GameObject m_car_damage_display;
		//Degradation
		[SerializeField]
		private WearDisplay m_engine_wear;
		[SerializeField]
		private WearDisplay m_chassis_wear;
		[SerializeField]
		private WearDisplay m_suspension_wear;
		[SerializeField]
		private WearDisplay m_tire_wear;
		[SerializeField]
		private WearDisplay m_wing_wear;
		//Return State
		[SerializeField]
		private TextMeshProUGUI m_damage_state_text;
		[SerializeField]
		private Image m_damage_state_image;
		//Accept Button
		[SerializeField]
		private MUI_ButtonPrompt m_accept_button;
		//Animator
		[SerializeField]
		private Animator m_anim;
		//Anim Triggers - Controls
		private const string ANIM_TRANSITION_ON = "TransitionOn";
		private const string ANIM_TRANSITION_OFF = "TransitionOff";
		//Anim Trigger - Position
		private const string ANIM_POSITION_PRESENT = "PresentPosition";
		//Anim Trigger - Incentive
		private const string ANIM_INCENTIVE_PRESENT = "PresentIncentive";
		//Anim Trigger - Money
		private const string ANIM_MONEY_FANS_PRESENT = "PresentMoneyAndFans";
		//Anim Trigger - Damage State
		private const string ANIM_DAMAGE_PRESENT = "PresentDamage";
		//Anim Trigger - Damage Text
		private const string ANIM_DAMAGE_TEXT_PRESENT = "PresentDamageText";
		private const string ANIM_DAMAGE_TEXT_UNPRESENT = "UnpresentDamageText";
		//Anim Trigger - Damage Start Text
		private const string ANIM_DAMAGE_START_TEXT_PRESENT = "PresentChassisStartText";
		private const string ANIM_DAMAGE_START_TEXT_UNPRESENT = "UnpresentChassisStartText";
		//Const - Mach Settings
		private const bool IS_NOT_SKIPPABLE = false;
		private const bool IS_SKIPPABLE = true;
		private const bool IS_NOT_LOOPING = false;
		/// <summary>
		/// Length of the wait block after each count step. At zero, calculate_increase alone
		/// decides how many steps a count takes.
		/// </summary>
		private const float COUNT_WAIT_TIME = 0f;

		protected override void mach_init()
		{
			// Message names are looked up as strings and must match those used by
			// Career_RaceSummary_PopupHandler. The present actions reuse the animator trigger
			// constants as their names.
			m_msg_handler_registry.RegisterImmediateAction<bool>("DisplayButtons", display_buttons);
			m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
			m_msg_handler_registry.RegisterImmediateAction<int>("SetFinish", set_finish);
			m_msg_handler_registry.RegisterImmediateAction<IncentiveResultDisplay>("SetIncentive", set_incentive);
			m_msg_handler_registry.RegisterImmediateAction<UpdateBasicsParams>("SetMoney", set_money);
			m_msg_handler_registry.RegisterImmediateAction<UpdateBasicsParams>("SetFans", set_fans);
			m_msg_handler_registry.RegisterImmediateAction<ChassisDisplay>("SetChassis", set_chassis); 
			m_msg_handler_registry.RegisterImmediateAction<bool>("DisplayDamageReturnState", show_chassis_display);
			m_msg_handler_registry.RegisterImmediateAction<ReturnDamageState>("SetDamageReturnState", set_race_damage_state); 

			m_msg_handler_registry.RegisterAction(ANIM_POSITION_PRESENT, present_position);

			m_msg_handler_registry.RegisterAction(ANIM_INCENTIVE_PRESENT, present_incentive); 
			m_msg_handler_registry.RegisterAction<UpdateIncentiveParams>("UpdateIncentive", update_incentive);

			m_msg_handler_registry.RegisterAction(ANIM_MONEY_FANS_PRESENT, present_money_and_fans);
			m_msg_handler_registry.RegisterAction<UpdateBasicsParams>("CountMoney", update_money);
			m_msg_handler_registry.RegisterAction<UpdateBasicsParams>("CountFans", update_fans); 

			// Registered as "PresentDamageDisplay" but fires the "PresentDamage" trigger.
			m_msg_handler_registry.RegisterAction("PresentDamageDisplay", present_damage_display);
			m_msg_handler_registry.RegisterAction<ChassisDisplay>("UpdateChassis", update_chassis); 
		}

		protected override IEnumerator mach_transition_on()
		{
			DORNEMEXAnimator transition_on = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_ON, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(transition_on, IS_NOT_SKIPPABLE);
		}

		protected override IEnumerator mach_transition_off()
		{
			DORNEMEXAnimator transition_off = new DORNEMEXAnimator(m_anim, ANIM_TRANSITION_OFF , IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(transition_off, IS_NOT_SKIPPABLE);
		}
		#region AUX_FUNCTIONS

		#region BUTTON_FUNCTIONS
		private void display_buttons(bool show)
		{
			m_accept_button.gameObject.SetActive(show);
		}
		#endregion

		#region TITLE_SET_AND_PRESENTATION
		private void set_title(string track_name)
		{
			// The track name gets the title bar colour and the fixed suffix gets the alternate
			// colour, each inserted as a prefix into the text.
			m_title_text.text = MachStyleSupplier.titlebarTextColor + track_name + MachStyleSupplier.titlebarAltTextColor + " - Race Summary";
		}
		#endregion

		#region POSITION_PRESENTATION_AND_ANIM
		private void set_finish(int finish_pos)
		{
			// finish_pos arrives zero-based, so a winner at 0 is shown as the ordinal of 1.
			m_finish_text.text = StringUtil.MakeOrdinalString(finish_pos + 1);
		}

		private IEnumerator present_position()
		{
			DORNEMEXAnimator present_position = new DORNEMEXAnimator(m_anim, ANIM_POSITION_PRESENT, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(present_position, IS_SKIPPABLE);
		}
		#endregion

		#region INCENTIVE_PRESENTATION_AND_ANIM
		private IEnumerator present_incentive()
		{
			DORNEMEXAnimator present_incentive = new DORNEMEXAnimator(m_anim, ANIM_INCENTIVE_PRESENT, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(present_incentive, IS_SKIPPABLE);
		}

		private void set_incentive(IncentiveResultDisplay ird)
		{
			// The header comes from the first goal. For example, a goal of 3, a description "top-5
			// finishes" and a 5-race window give "3 top-5 finishes within 5 race" plus the plural
			// suffix. The strip starts from the races completed before this one.
			var header = ird.goals[0].initialGoal.numberOfRaces + " "
			             + ird.goals[0].initialGoal.goalDescription + " within " + ird.numberOfRaces + " race"
			             + StringUtil.PluralSuffix(ird.numberOfRaces);
			m_incentive_display.SetData(header, ird.numberOfRaces, ird.initialNumberOfRacesCompleted,
				ird.goals[0].initialGoal.performanceHistory);
		}

		private IEnumerator update_incentive(UpdateIncentiveParams updateParams)
		{
			// raceCount counts races completed, so subtracting one gives the zero-based slot of
			// the race just run.
			yield return m_incentive_display.Anim_UpdateImage(updateParams.raceCount - 1, updateParams.success);
		}
		#endregion

		#region MONEY_AND_FANS_PRESENTATION_AND_ANIM
		private IEnumerator present_money_and_fans()
		{
			DORNEMEXAnimator present_money_and_fans = new DORNEMEXAnimator(m_anim, ANIM_MONEY_FANS_PRESENT, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(present_money_and_fans, IS_SKIPPABLE);
		}

		#region MONEY
		private void set_money(UpdateBasicsParams basicsParams)
		{
			m_money_total.text = basicsParams.start.MakeCashString();
			// Shows the starting total and the gain; update_money later counts the total up to
			// start plus earned.
			m_money_earned.text = "+" + basicsParams.earned.MakeCashString();
		}

		private IEnumerator update_money(UpdateBasicsParams updateParams)
		{
			var new_money = updateParams.start + updateParams.earned;
			var trans_seq_list = new List<IAnimatableSequenceBlock>();
			// Steps from start+1 to the target. calculate_increase never jumps past the target and
			// gives steps of 1 near it, so the last value is exactly new_money. For example, start
			// 100 and earned 1000 gives 101, 300, 460, 588 and so on, then single steps to 1100.
			// Zero or negative earnings add no blocks.
			for (var i = updateParams.start + 1; i <= new_money; i += calculate_increase(i, new_money))
			{
				var new_string = i.MakeCashString();
				// Only the final value is not looping; it plays TikTokEnd, while every earlier
				// step plays Tiktok.
				var is_loop = (i != new_money);
				trans_seq_list.Add(new DORNEMEXAnimSequenceSound(is_loop ? DORNEMEX.AudioSystem.UISound.Tiktok : DORNEMEX.AudioSystem.UISound.TikTokEnd,is_loop));
				// new_string is declared inside the loop, so each delegate captures its own value
				// rather than the last one.
				trans_seq_list.Add(new DORNEMEXAnimSequenceAction(delegate () { update_text(new UpdateTextParams(m_money_total,new_string)); }));
				trans_seq_list.Add(new DORNEMEXAnimSequenceWait(COUNT_WAIT_TIME));
			}
			// The whole count plays as one skippable transition.
			yield return m_anim_system.PlayTransition(new DORNEMEXAnimSequence(trans_seq_list, IS_NOT_LOOPING), IS_SKIPPABLE);
		}
		#endregion

		#region FANS
		private void set_fans(UpdateBasicsParams fanParams)
		{
			// N0 formats with group separators and no decimals under the current culture, e.g.
			// 12345 as 12,345 in en-US.
			m_fans_total.text = fanParams.start.ToString("N0");
			m_fans_gained.text = "+" + fanParams.earned.ToString("N0");
		}

		private IEnumerator update_fans(UpdateBasicsParams updateParams)
		{
			// Same stepping and sound rule as update_money, with N0 formatting instead of the cash
			// string.
			var new_fans = updateParams.start + updateParams.earned;
			var trans_seq_list = new List<IAnimatableSequenceBlock>();
			for (var i = updateParams.start + 1; i <= new_fans; i += calculate_increase(i, new_fans))
			{
				var new_string = i.ToString("N0");
				var is_loop = (i != new_fans);
				trans_seq_list.Add(new DORNEMEXAnimSequenceSound(is_loop ? DORNEMEX.AudioSystem.UISound.Tiktok : DORNEMEX.AudioSystem.UISound.TikTokEnd,is_loop));
				trans_seq_list.Add(new DORNEMEXAnimSequenceAction(delegate () { update_text(new UpdateTextParams(m_fans_total,new_string)); }));
				trans_seq_list.Add(new DORNEMEXAnimSequenceWait(COUNT_WAIT_TIME));
			}
			yield return m_anim_system.PlayTransition(new DORNEMEXAnimSequence(trans_seq_list, IS_NOT_LOOPING), IS_SKIPPABLE);
		}

		/// <summary>
		/// Pairs a text field with the string it should show for one count step.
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
		#endregion
		#endregion

		#region DAMAGE_STATE_PRESENTATION_AND_ANIM
		private IEnumerator present_damage_display()
		{
			DORNEMEXAnimator present_damage = new DORNEMEXAnimator(m_anim, ANIM_DAMAGE_PRESENT, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(present_damage, IS_SKIPPABLE);
		}
		#endregion

		#region RETURN_STATE_SET_AND_PRESENTATION
		private void set_race_damage_state(ReturnDamageState damageState)
		{
			// Only these four states set text and colour; any other value leaves whatever was
			// shown before.
			switch (damageState)
			{
				case ReturnDamageState.CLEAN:
					m_damage_state_text.text = "SMOOTH DRIVING";
					m_damage_state_image.color = MachStyleSupplier.goodStateColor;
					break;
				case ReturnDamageState.AVERAGE:
					m_damage_state_text.text = "MODERATE DRIVING";
					m_damage_state_image.color = MachStyleSupplier.normalStateColor;
					break;
				case ReturnDamageState.OK:
					m_damage_state_text.text = "ROUGH DRIVING";
					m_damage_state_image.color = MachStyleSupplier.poorStateColor;
					break;
				case ReturnDamageState.ROUGH:
					m_damage_state_text.text = "HARSH DRIVING";
					m_damage_state_image.color = MachStyleSupplier.badStateColor;
					break;

			}
		}
		#endregion

		#region CHASSIS_PRESENTATION_AND_ANIM
		private void show_chassis_display(bool show)
		{
			// Hides or shows the whole damage panel; the handler sends false for non-owner races.
			m_car_damage_display.gameObject.SetActive(show);
		}

		private void set_chassis(ChassisDisplay chassisInfo)
		{
			// Each of the five bars is set from its own max, current value, condition status and
			// bonus. These before-race values are what update_chassis animates from.
			m_engine_wear.Initialize(MachStyleSupplier.carEngineSprite, CareerProgressUtil.GetTeamDepartmentTypeFriendlyName(TeamDepartmentType.TDT_ENGINE), chassisInfo.engineMax, chassisInfo.engineCurrent, chassisInfo.engineConditionStatus, chassisInfo.engineBonusCurrent);
			m_chassis_wear.Initialize(MachStyleSupplier.carChassisSprite, CareerProgressUtil.GetTeamDepartmentTypeFriendlyName(TeamDepartmentType.TDT_CHASSIS), chassisInfo.chassisMax, chassisInfo.chassisCurrent, chassisInfo.chassisConditionStatus, chassisInfo.chassisBonusCurrent);
			m_suspension_wear.Initialize(MachStyleSupplier.carSuspensionSprite, CareerProgressUtil.GetTeamDepartmentTypeFriendlyName(TeamDepartmentType.TDT_SUSPENSION), chassisInfo.suspensionMax, chassisInfo.suspensionCurrent, chassisInfo.suspensionConditionStatus, chassisInfo.suspensionBonusCurrent);
			m_tire_wear.Initialize(MachStyleSupplier.carTireSprite, CareerProgressUtil.GetTeamDepartmentTypeFriendlyName(TeamDepartmentType.TDT_TIRES), chassisInfo.tiresMax, chassisInfo.tiresCurrent, chassisInfo.tiresConditionStatus, chassisInfo.tiresBonusCurrent);
			m_wing_wear.Initialize(MachStyleSupplier.carWingsSprite, CareerProgressUtil.GetTeamDepartmentTypeFriendlyName(TeamDepartmentType.TDT_WINGS), chassisInfo.wingsMax, chassisInfo.wingsCurrent, chassisInfo.wingsConditionStatus, chassisInfo.wingsBonusCurrent);
		}
		#endregion

		#region DEGRADATION_PRESENTATION_AND_ANIM
		private IEnumerator update_chassis(ChassisDisplay chassis_info)
		{
			var stat_update_list = new List<IEnumerator>();

			m_engine_wear.ShowHiddenObjects();
			m_chassis_wear.ShowHiddenObjects();
			m_suspension_wear.ShowHiddenObjects();
			m_tire_wear.ShowHiddenObjects();
			m_wing_wear.ShowHiddenObjects();

			// Uses scaled-time WaitForSeconds, unlike the handler's real-time delays, so this
			// pause depends on Time.timeScale.
			yield return new WaitForSeconds(0.1f);

			// Awaited and not skippable, so the damage text animation finishes before any bar
			// moves.
			yield return animate_damage_state_text(true);

			// Each bar gets its own index, 0 to 4, with its after-race current value, status and
			// bonus.
			stat_update_list.Add(m_engine_wear.UpdateDegradation(0, chassis_info.engineCurrent, chassis_info.engineConditionStatus, chassis_info.engineBonusCurrent));
			stat_update_list.Add(m_chassis_wear.UpdateDegradation(1, chassis_info.chassisCurrent, chassis_info.chassisConditionStatus, chassis_info.chassisBonusCurrent));
			stat_update_list.Add(m_suspension_wear.UpdateDegradation(2, chassis_info.suspensionCurrent, chassis_info.suspensionConditionStatus, chassis_info.suspensionBonusCurrent));
			stat_update_list.Add(m_tire_wear.UpdateDegradation(3, chassis_info.tiresCurrent, chassis_info.tiresConditionStatus, chassis_info.tiresBonusCurrent));
			// A wingsCurrent of -1 or lower leaves the wing bar out of the update, so it keeps its
			// set_chassis values.
			if (chassis_info.wingsCurrent > -1)
			{
				stat_update_list.Add(m_wing_wear.UpdateDegradation(4, chassis_info.wingsCurrent, chassis_info.wingsConditionStatus, chassis_info.wingsBonusCurrent));
			}

			// All bars animate together, and the PresentBig sound plays only after the last one
			// finishes.
			yield return ParallelCoroutine.StartCoroutine(stat_update_list);
			DORNEMEXAudio.PlayUISound(UISound.PresentBig); 
		}
		#endregion

		#region TEXT_STATE_ANIMATION
		private IEnumerator animate_damage_state_text(bool show)
		{
			// show picks the present or unpresent damage text trigger.
			DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, show ? ANIM_DAMAGE_TEXT_PRESENT : ANIM_DAMAGE_TEXT_UNPRESENT, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(anim, IS_NOT_SKIPPABLE);
		}

		private IEnumerator animate_damage_start_text(bool show)
		{
			// Same pattern as animate_damage_state_text, using the chassis start text triggers.
			DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, show ? ANIM_DAMAGE_START_TEXT_PRESENT : ANIM_DAMAGE_START_TEXT_UNPRESENT, IS_NOT_LOOPING);
			yield return m_anim_system.PlayTransition(anim, IS_NOT_SKIPPABLE);
		}
		#endregion

		#region AUDIO
		private void AnimTrigPlayTik()
		{
			AudioSystem.DORNEMEXAudio.PlayUISound(UISound.PositionIncrease);
		}
		#endregion

		#endregion

		#region GENERIC_FUNCTIONS
		private void update_text(UpdateTextParams text_params)
		{
			text_params.txt.text = text_params.txtVal;
		}

		/// <summary>
		/// Step size for the count-ups: one fifth of the remaining distance, at least 1. The
		/// integer division already drops the remainder before CeilToInt. A remaining 999 gives 199
		/// and a remaining 9 gives 1, so steps shrink as the total nears the target and never
		/// overshoot it.
		/// </summary>
		private int calculate_increase(int current, int target)
		{
			var animation_length = 5; 
			var inc = UnityEngine.Mathf.CeilToInt((target - current) / animation_length);
			return inc > 1 ? inc : 1;
		}
		#endregion
	}
}
