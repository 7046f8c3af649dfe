/*
 * A list row that shows a department icon, a highlight bar and a title, and hands value changes to
 * an optional child switch. SetData fills the label, picks an icon and colour from the department
 * number in GetInt, passes the same data to the switch, and then applies the selected, regular or
 * disabled state. Increment, Decrement, InitVisuals, SetArrowStatus and OnInteracted are forwarded
 * to m_switch when it is assigned, and do nothing otherwise. The disabled state plays an animator
 * transition through the inherited m_anim_system.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements {
	using BaseType = AMachVerticalListBase;
	//V3Text has to be last
	using GameState = DORNEMEX.GameState;

	public class HorizontalList_Wrapper_Dept : BaseType {

		[SerializeField] private Transform m_main_transform;

		[SerializeField] private AMachVListSwitchable m_switch;

		[SerializeField] private TMPro.TextMeshProUGUI m_label_text;

		[SerializeField] private Image m_highlight_bar;
		[SerializeField] private Image m_dept_image;
		[SerializeField] private Image m_background;
		[SerializeField] private GameObject m_attach_point;
		
		private bool m_is_selected;
		

		/// <summary>
		/// These state helpers notify m_switch only when it is assigned.
		/// </summary>
		private void set_state_to_selected() {
			m_is_selected = true;

			if(m_switch != null) {
				m_switch.OnSelected();
			}
		}

		/// <summary>
		/// Does nothing if there is no Animator on this object. It does not change m_is_selected or
		/// tell the switch, so the switch keeps whatever state it had.
		/// </summary>
		private void set_state_to_disabled() {
			Animator anim = GetComponent<Animator>();

			if(anim != null) {
				bool loop_forever = false;
				DORNEMEXAnimator disabled_anim = new DORNEMEXAnimator(anim, "VisualOnDisabled", loop_forever);
				m_anim_system.PlayTransition(disabled_anim, false);
			}
		}

		private void set_state_to_regular() {
			m_is_selected = false;

			if(m_switch != null) {
				m_switch.OnDeselected();
			}
		}

		public override void SetData(IMachMenuButtonDisplayable data) {
			
			m_data = data;
			// Setting visibility first lets the switch's arrow helpers see the final active state.
			gameObject.SetActive(m_data.IsVisible());

			if (m_label_text != null) {
				m_label_text.text = m_data.GetTitle();
			}

			// A negative GetInt means no department, and the icon and colours are left as they
			// were.
			if (m_data.GetInt() > -1) {
				int dept = m_data.GetInt();
				Sprite icon_sprite = null;
				Color color = new Color();

				// Values up to 4 go through the department enum, and anything above gets the pit
				// crew icon. For example, 5 shows pit crew. Values 0 to 4 that match none of the
				// three cases leave the sprite null and the colour at default.
				if (dept <= 4) {
					switch ((GameState.TeamDepartmentType)dept) {
						case GameState.TeamDepartmentType.TDT_ENGINE:
							icon_sprite = MachStyleSupplier.carEngineSprite;
							color = MachStyleSupplier.junkColor;
							break;

						case GameState.TeamDepartmentType.TDT_CHASSIS:
							icon_sprite = MachStyleSupplier.carAeroSprite;
							color = MachStyleSupplier.junkColor;
							break;

						case GameState.TeamDepartmentType.TDT_SUSPENSION:
							icon_sprite = MachStyleSupplier.carSuspensionSprite;
							color = MachStyleSupplier.junkColor;
							break;

						default:
							break;
					}
				} else {
					icon_sprite = MachStyleSupplier.pitCrewDepartmentSprite;
					color = MachStyleSupplier.junkColor;
				}
				m_dept_image.sprite = icon_sprite;
				m_dept_image.color = m_data.IsEnabled() ? color : MachStyleSupplier.junkColor;
				m_highlight_bar.color = m_data.IsEnabled() ? color : MachStyleSupplier.junkColor;
			}
			// The switch receives the same data, so its text and arrows follow this row.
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
		
		public override IEnumerator Increment(bool is_at_edge) {
			if(m_switch != null) {
				yield return m_switch.Increment(is_at_edge);
			} else {
				yield break;	
			}
		}
		
		public override IEnumerator Decrement(bool is_at_edge) {
			if(m_switch != null) {
				yield return m_switch.Decrement(is_at_edge);
			} else {
				yield break;	
			}
		}

		/// <summary>
		/// anim_system is only passed on; this class does not store it.
		/// </summary>
		public override void InitVisuals(bool is_at_low_edge, bool is_at_high_edge, DORNEMEXAnimationSystem anim_system) {
			if(m_switch != null) {
				m_switch.InitVisuals(is_at_low_edge, is_at_high_edge, anim_system);
			}
		}

		public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge) {
			if(m_switch != null) {
				m_switch.SetArrowStatus(is_at_low_edge, is_at_high_edge);
			}
		}

		/// <summary>
		/// The row's own state is set first, and then the switch also gets SetEnabled, which
		/// selects or deselects it a second time.
		/// </summary>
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

		/// <summary>
		/// Unlike SetData, there is no null check here, so m_label_text must be assigned.
		/// </summary>
		public override void SetTitle(string title) {
			m_label_text.text = title;
		}

		public override GameObject GetAttachPoint() {
			return m_attach_point;
		}
	}
}
