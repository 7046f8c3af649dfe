/*
 * Shows a stat as "+value / limit" text and drives two arrow animators that mark whether the value
 * sits at its low or high edge. InitVisuals has to run first: it finds the ArrowDown and ArrowUp
 * children, wraps their Animators in ArrowAnims, and hides both arrows. Every later arrow call
 * goes through those two wrappers. The edge flags are shared by Increment, Decrement,
 * SetArrowStatus and show_arrows, and m_is_selected decides whether arrows are shown. Update
 * rebuilds the text every frame from m_data, and while selected it colours the value by
 * department.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements {

	using BaseType 					= AMachVListSwitchable;
	using GameState 				= DORNEMEX.GameState;

	public class HorizontalList_Stat_VerticalSwitch : BaseType {

		[SerializeField] private TMPro.TextMeshProUGUI switch_text;

		[SerializeField] private bool m_dark_mode;

		protected DORNEMEXAnimationSystem m_anim_sys;
		private bool m_is_at_low_edge;
		private bool m_is_at_high_edge;
		private GameObject left_button;
		private GameObject right_button;
		private Animator m_decrement_arrow_anim;
		private Animator m_increment_arrow_anim;
		protected bool m_is_selected;

		private int current_number;
		private int max_number;
		private ArrowAnims decrement_arrow;
		private ArrowAnims increment_arrow;

		/// <summary>
		/// Moving up clears the low edge. The increment arrow plays its press and hides if the new
		/// value is at the top, and the decrement arrow returns to normal. The coroutine ends at
		/// once, without waiting.
		/// </summary>
		public override IEnumerator Increment(bool is_at_edge) {
			m_is_at_high_edge = is_at_edge;
			m_is_at_low_edge = false;

			increment_arrow.PressAndPossiblyHide(is_at_edge);
			decrement_arrow.NormalArrow();
			yield break;
		}
		
		public override IEnumerator Decrement(bool is_at_edge) {
			m_is_at_high_edge = false;
			m_is_at_low_edge = is_at_edge;

			decrement_arrow.PressAndPossiblyHide(is_at_edge);
			increment_arrow.NormalArrow();
			yield break;
		}

		/// <summary>
		/// Child lookups use the exact names "ArrowDown" and "ArrowUp". Find returns null if either
		/// is missing, so .gameObject then throws.
		/// </summary>
		public override void InitVisuals(bool is_at_low_edge, bool is_at_high_edge, DORNEMEXAnimationSystem anim_system) {
			m_anim_sys = anim_system;
			
			m_is_at_low_edge = is_at_low_edge;
			m_is_at_high_edge = is_at_high_edge;

			left_button = transform.Find("ArrowDown").gameObject;
			right_button = transform.Find("ArrowUp").gameObject;

			m_decrement_arrow_anim = left_button.GetComponent<Animator>();
			m_increment_arrow_anim = right_button.GetComponent<Animator>();

			decrement_arrow = new ArrowAnims (m_decrement_arrow_anim, m_anim_sys);
			increment_arrow = new ArrowAnims (m_increment_arrow_anim, m_anim_sys);

			hide_arrows();
		}

		/// <summary>
		/// The flags are always stored, but arrows are redrawn only while selected. An unselected
		/// row keeps its arrows hidden until set_state_to_selected calls show_arrows with these
		/// flags.
		/// </summary>
		public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge) {
			m_is_at_low_edge = is_at_low_edge;
			m_is_at_high_edge = is_at_high_edge;

			if(m_is_selected) {
				show_arrows();
			} 
		}

		public override void SetEnabled(bool enable) {
			if(enable) {
				set_state_to_selected();
			} else {
				set_state_to_regular();
			}
		}

		/// <summary>
		/// Arrow animators are touched only while the object is active. Because SetData sets
		/// activity first, hidden rows skip arrow changes.
		/// </summary>
		private void show_arrows() {
			if(gameObject.activeSelf) {
				decrement_arrow.ToggleArrow(m_is_at_low_edge);
				increment_arrow.ToggleArrow(m_is_at_high_edge);
			}
		}

		private void hide_arrows() {
			if(gameObject.activeSelf) {
				decrement_arrow.TurnOffArrow();
				increment_arrow.TurnOffArrow();
			}
		}
		
		private void set_state_to_selected() {
			m_is_selected = true;
			show_arrows();
		}

		/// <summary>
		/// Only the arrows are hidden here. m_is_selected keeps its value, so if a later SetData
		/// brings enabled data, the old selection returns.
		/// </summary>
		private void set_state_to_disabled() {
			hide_arrows();
		}

		private void set_state_to_regular() {
			m_is_selected = false;
			hide_arrows();
		}

		public override void SetData(IMachMenuButtonDisplayable data) {
			m_data = data;
			gameObject.SetActive(m_data.IsVisible());
			if(m_data.IsEnabled()) {
				if(m_is_selected) {
					set_state_to_selected();
				} else {
					set_state_to_regular();
				}
			} else {
				set_state_to_disabled();
			}
		}

		public override void OnSelected() {
			set_state_to_selected();
		}

		public override void OnDeselected() {
			if(m_data.IsEnabled()) {
				set_state_to_regular();
			} else {
				set_state_to_disabled();
			}
		}

		/// <summary>
		/// Runs every frame. Example: selected, GetInt is TDT_SUSPENSION, GetInt3 is 2, GetInt2 is
		/// 5 gives the suspension highlight tag, then "+2", the non-highlighted tag, and " / 5".
		/// </summary>
		private void Update() {
			if(m_data != null) {
				string color_string = MachStyleSupplier.trainingDeptNonhighlightedFont;

				// A negative GetInt, an unselected row or an unlisted department keeps the
				// non-highlighted font.
				if(m_is_selected && m_data.GetInt() > -1) {
					switch((DORNEMEX.GameState.TeamDepartmentType)m_data.GetInt()) {
						case GameState.TeamDepartmentType.TDT_ENGINE:
							color_string = MachStyleSupplier.trainingEngineHighlightFont;
							break;
						
						case GameState.TeamDepartmentType.TDT_CHASSIS:
							color_string = MachStyleSupplier.trainingAeroHighlightedFont;
							break;
						
						case GameState.TeamDepartmentType.TDT_SUSPENSION:
							color_string = MachStyleSupplier.trainingSuspensionHighlightFont;
							break;

						default:
							break;
					}
				}

				string title = color_string + "+" + m_data.GetInt3();
				title += MachStyleSupplier.trainingNonhighlightedFont;
				title += " / " + m_data.GetInt2();
				switch_text.text = title;
			
			} else {
				switch_text.text = string.Empty;
			}
		}
	}
}
