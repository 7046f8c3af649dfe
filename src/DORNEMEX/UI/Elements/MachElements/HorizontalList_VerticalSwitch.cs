/*
 * Shows one integer from m_data as text and drives two arrow animators that mark the low and high
 * edges of its range. InitVisuals has to run before the other arrow methods, because it creates
 * the ArrowAnims wrappers from the ArrowDown and ArrowUp children. Selection state decides whether
 * SetArrowStatus redraws the arrows. The edge flags written by Increment, Decrement and
 * SetArrowStatus are what show_arrows reads. Update reformats the number every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements {

	using BaseType = AMachVListSwitchable;
	

	public class HorizontalList_VerticalSwitch : BaseType {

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
		private ArrowAnims decrement_arrow;
		private ArrowAnims increment_arrow;

		public override IEnumerator Increment(bool is_at_edge) {
			m_is_at_high_edge = is_at_edge;
			m_is_at_low_edge = false;

			increment_arrow.PressAndPossiblyHide(is_at_edge);
			decrement_arrow.NormalArrow();
			yield break;
		}
		
		/// <summary>
		/// Moving down clears the high edge. The decrement arrow presses and hides if the new value
		/// is at the bottom.
		/// </summary>
		public override IEnumerator Decrement(bool is_at_edge) {
			m_is_at_high_edge = false;
			m_is_at_low_edge = is_at_edge;

			decrement_arrow.PressAndPossiblyHide(is_at_edge);
			increment_arrow.NormalArrow();
			yield break;
		}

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
		/// Edges are always recorded, but arrows are shown only while the row is selected.
		/// </summary>
		public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge) {
			m_is_at_low_edge = is_at_low_edge;
			m_is_at_high_edge = is_at_high_edge;

			if(m_is_selected) {
				show_arrows();
			} 
		}

		/// <summary>
		/// Enabling here means selecting. Disabling clears the selection and hides both arrows.
		/// </summary>
		public override void SetEnabled(bool enable) {
			if(enable) {
				set_state_to_selected();
			} else {
				set_state_to_regular();
			}
		}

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

		private void set_state_to_disabled() {
			hide_arrows();
		}

		private void set_state_to_regular() {
			m_is_selected = false;
			hide_arrows();
		}

		/// <summary>
		/// Visibility is applied before the state helpers, since show_arrows and hide_arrows do
		/// nothing while the object is inactive.
		/// </summary>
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

		/// <summary>
		/// m_data must already be set by SetData, or this call throws.
		/// </summary>
		public override void OnDeselected() {
			if(m_data.IsEnabled()) {
				set_state_to_regular();
			} else {
				set_state_to_disabled();
			}
		}

		/// <summary>
		/// Runs every frame. "N0" gives no decimals and uses culture group separators, so 12345
		/// shows as "12,345" in cultures that group with commas.
		/// </summary>
		private void Update() {
			if(m_data != null) {
				switch_text.text = m_data.GetInt().ToString("N0");
			} else {
				switch_text.text = string.Empty;
			}
		}
	}
}
