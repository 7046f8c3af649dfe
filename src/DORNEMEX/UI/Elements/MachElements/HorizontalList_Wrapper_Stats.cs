/*
 * A list row for an upgradeable stat that forwards value changes to a child switch and shows a
 * "maxed" overlay once the current value reaches its limit. SetData sets the label and the accent
 * colours, passes the data to the switch, and applies the selection state. Increment, Decrement,
 * InitVisuals and SetArrowStatus each forward to the switch and then refresh m_maxed_display. The
 * maxed check compares GetInt3 with GetInt2 from m_data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements {
	using BaseType = AMachVerticalListBase;
	//V3Text has to be last
	using GameState = DORNEMEX.GameState;
	
	public class HorizontalList_Wrapper_Stats : BaseType {

		[SerializeField] private Transform m_main_transform;
		
		[SerializeField] private AMachVListSwitchable m_switch;

		[SerializeField] private TMPro.TextMeshProUGUI m_label_text;

		[SerializeField] private GameObject m_maxed_display;
		[SerializeField] private Image m_maxed_background;
		[SerializeField] private Image m_background;
		[SerializeField] private Image m_accent;
		[SerializeField] private GameObject m_attach_point;

		private bool m_is_selected;
		private bool m_is_at_high_edge;

		/// <summary>
		/// Unlike the forwarding methods, the state helpers call m_switch without a null check, so
		/// m_switch must be assigned before selection changes.
		/// </summary>
		private void set_state_to_selected() {
			m_is_selected = true;

			m_switch.OnSelected();
		}

		/// <summary>
		/// Disabled rows change nothing here, so their last visuals stay.
		/// </summary>
		private void set_state_to_disabled() {

		}

		private void set_state_to_regular() {
			m_is_selected = false;

			m_switch.OnDeselected();
		}

		public override void SetData(IMachMenuButtonDisplayable data) {
			
			m_data = data;
			gameObject.SetActive(m_data.IsVisible());

			//do label
			if (m_label_text != null) {
				m_label_text.text = m_data.GetTitle();
			}

			// The three listed departments get the same colours, and any other non-negative value
			// leaves them unchanged.
			if (m_data.GetInt() > -1) {
				switch ((DORNEMEX.GameState.TeamDepartmentType)m_data.GetInt()) {
					case GameState.TeamDepartmentType.TDT_ENGINE:
						m_maxed_background.color = MachStyleSupplier.junkColor;
						m_accent.color = MachStyleSupplier.junkColor;
						break;

					case GameState.TeamDepartmentType.TDT_CHASSIS:
						m_maxed_background.color = MachStyleSupplier.junkColor;
						m_accent.color = MachStyleSupplier.junkColor;
						break;

					case GameState.TeamDepartmentType.TDT_SUSPENSION:
						m_maxed_background.color = MachStyleSupplier.junkColor;
						m_accent.color = MachStyleSupplier.junkColor;
						break;

					default:
						break;
				}
			}

			if(m_switch != null) {
				m_switch.SetData(data);
			} else {
			}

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

		public override IEnumerator OnInteracted() {
			if(m_switch != null) {
				yield return m_switch.OnInteracted();
			}
			yield break;
		}
		
		/// <summary>
		/// The overlay refreshes only after the switch's Increment has run. It uses the value
		/// comparison rather than is_at_edge.
		/// </summary>
		public override IEnumerator Increment(bool is_at_edge) {
			if(m_switch != null) {
				yield return m_switch.Increment(is_at_edge);
				m_is_at_high_edge = is_at_edge;
				m_maxed_display.SetActive(show_max_display());
			} else {
				yield break;	
			}
		}
		
		/// <summary>
		/// Lowering a value can never leave it maxed, so the overlay is always hidden after a
		/// decrement.
		/// </summary>
		public override IEnumerator Decrement(bool is_at_edge) {
			if(m_switch != null) {
				yield return m_switch.Decrement(is_at_edge);
				m_is_at_high_edge = false;
				m_maxed_display.SetActive(m_is_at_high_edge);
			} else {
				yield break;	
			}
		}

		/// <summary>
		/// This works even when m_switch is missing, because the overlay depends only on m_data.
		/// </summary>
		public override void InitVisuals(bool is_at_low_edge, bool is_at_high_edge, DORNEMEXAnimationSystem anim_system) {
			m_is_at_high_edge = is_at_high_edge;
			if(m_switch != null) {
				m_switch.InitVisuals(is_at_low_edge, is_at_high_edge, anim_system);
			}
			m_maxed_display.SetActive(show_max_display());
		}

		public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge) {
			if(m_switch != null) {
				m_switch.SetArrowStatus(is_at_low_edge, is_at_high_edge);
			}
			m_maxed_display.SetActive(show_max_display());
		}

		public override void SetEnabled(bool enable) {
			if(enable) {
				set_state_to_selected();
				if(m_switch != null) {
					m_switch.SetEnabled(enable);
				}
			} else {
				set_state_to_regular();
				if(m_switch != null) {
					m_switch.SetEnabled(enable);
				}
			}
		}

		public override void SetTitle(string title) {
			m_label_text.text = title;
		}

		public override GameObject GetAttachPoint() {
			return m_attach_point;
		}

		/// <summary>
		/// Returns false before SetData. Example: GetInt3 5 and GetInt2 5 show the overlay, while 4
		/// and 5 hide it.
		/// </summary>
		private bool show_max_display() {
			if(m_data == null) {
				return false;
			}

			return m_data.GetInt3() >= m_data.GetInt2();
		}
	}
}
