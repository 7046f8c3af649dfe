/*
 * Draws a switchable department value with up and down arrows. InitVisuals must run first: it
 * finds the ArrowDown and ArrowUp children, wraps their Animators in ArrowAnims and hides the
 * arrows, and the other methods depend on those objects. Increment and Decrement press the arrow
 * for their direction, hiding it at an edge, and reset the other arrow. Arrows show only while
 * selected, and the edge flags decide how each one looks. Update rewrites the label every frame: a
 * font prefix chosen by department while selected, followed by GetInt3.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using TMPro;


using DORNEMEX.GameState;
using DORNEMEX.Utility.Coroutines;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class HorizontalList_Dept_VerticalSwitch
	: AMachVListSwitchable
	{
		[SerializeField] TextMeshProUGUI switch_text;
		[SerializeField] bool m_dark_mode;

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

		public override IEnumerator Increment(bool is_at_edge)
		{
			m_is_at_high_edge = is_at_edge;
			// Moving up leaves the low edge, so its flag is cleared and the down arrow goes back
			// to normal.
			m_is_at_low_edge = false;

			increment_arrow.PressAndPossiblyHide(is_at_edge);
			decrement_arrow.NormalArrow();

			yield break;
		}

		public override IEnumerator Decrement(bool is_at_edge)
		{
			m_is_at_high_edge = false;
			m_is_at_low_edge = is_at_edge;

			decrement_arrow.PressAndPossiblyHide(is_at_edge);
			increment_arrow.NormalArrow();

			yield break;
		}

		public override void InitVisuals(bool is_at_low_edge, bool is_at_high_edge, DORNEMEXAnimationSystem anim_system)
		{
			m_anim_sys = anim_system;
			m_is_at_low_edge = is_at_low_edge;
			m_is_at_high_edge = is_at_high_edge;

			// The child names must match exactly; if not, Find returns null and reading gameObject
			// throws.
			left_button = transform.Find("ArrowDown").gameObject;
			right_button = transform.Find("ArrowUp").gameObject;

			m_decrement_arrow_anim = left_button.GetComponent<Animator>();
			m_increment_arrow_anim = right_button.GetComponent<Animator>();

			decrement_arrow = new ArrowAnims(m_decrement_arrow_anim, m_anim_sys);
			increment_arrow = new ArrowAnims(m_increment_arrow_anim, m_anim_sys);
			hide_arrows();
		}

		public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge)
		{
			m_is_at_low_edge = is_at_low_edge;
			m_is_at_high_edge = is_at_high_edge;

			// When not selected, only the flags are stored; they take effect at the next
			// selection.
			if(m_is_selected)
			{
				show_arrows();
			}
		}

		/// <summary>
		/// Here, enabled means selected: true shows the arrows, and false returns to the regular
		/// state.
		/// </summary>
		public override void SetEnabled(bool enable)
		{
			if(enable)
			{
				set_state_to_selected();
			}
			else
			{
				set_state_to_regular();
			}
		}

		private void show_arrows()
		{
			// An inactive switch, for example one hidden by SetData, gets no arrow updates.
			if (this.gameObject.activeSelf)
			{
				decrement_arrow.ToggleArrow(m_is_at_low_edge);
				increment_arrow.ToggleArrow(m_is_at_high_edge);
			}
		}

		private void hide_arrows()
		{
			if (this.gameObject.activeSelf)
			{
				decrement_arrow.TurnOffArrow();
				increment_arrow.TurnOffArrow();
			}
		}

		private void set_state_to_selected()
		{
			m_is_selected = true;
			show_arrows();
		}

		private void set_state_to_disabled()
		{
			hide_arrows();

			//fade everything
			set_alpha(0.5F);
		}

		/// <summary>
		/// Needs a CanvasGroup on this object; without one, fading does nothing.
		/// </summary>
		private void set_alpha(float alpha)
		{
			CanvasGroup temp_cgroup = GetComponent<CanvasGroup>();

			if (temp_cgroup != null)
			{
				temp_cgroup.alpha = alpha;
			}
		}

		private void set_state_to_regular()
		{
			m_is_selected = false;
			hide_arrows();
		}

		public override void SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			// Visibility is set before the state so that show_arrows sees the new active state.
			this.gameObject.SetActive(m_data.IsVisible());

			if (m_data.IsEnabled())
			{
				// Alpha is reset here because set_state_to_disabled leaves it at 0.5.
				set_alpha(1F);
				if (m_is_selected)
				{
					set_state_to_selected();
				}
				else
				{
					set_state_to_regular();
				}
			}
			else
			{
				set_state_to_disabled();
			}
		}

		public override void OnSelected()
		{
			set_state_to_selected();
		}

		public override void OnDeselected()
		{
			if (m_data.IsEnabled())
			{
				set_alpha(1F);
				set_state_to_regular();
			}
			else
			{
				// The disabled path clears selection directly, because set_state_to_disabled
				// doesn't.
				m_is_selected = false;
				set_state_to_disabled();
			}
		}

		private void Update()
		{
			if (m_data != null)
			{
				if (m_data.IsEnabled())
				{
					string text_start = MachStyleSupplier.trainingDeptNonhighlightedFont;

					// A value of -1 or below keeps the non-highlighted font even when selected.
					if (m_is_selected && m_data.GetInt() > -1)
					{
						int tempValue = m_data.GetInt();
						// Values up to 4 are cast to TeamDepartmentType, and those without a case
						// keep the non-highlighted font; larger values use the pit-crew font, so a
						// selected value of 7 gets pitCrewHighlightFont.
						if (tempValue <= 4)
						{
							switch ((TeamDepartmentType)m_data.GetInt())
							{
								case TeamDepartmentType.TDT_ENGINE: text_start = MachStyleSupplier.trainingEngineHighlightFont; break;
								case TeamDepartmentType.TDT_CHASSIS: text_start = MachStyleSupplier.trainingAeroHighlightedFont; break;
								case TeamDepartmentType.TDT_SUSPENSION: text_start = MachStyleSupplier.trainingSuspensionHighlightFont; break;
								default: break;
							}
						}
						else
						{
							text_start = MachStyleSupplier.pitCrewHighlightFont;
						}
					}

					// The font prefix is followed by the number from GetInt3.
					text_start = text_start + m_data.GetInt3();

					switch_text.text = text_start;
				}
				else
				{
					// Disabled data shows "--" in the disabled font.
					switch_text.text = MachStyleSupplier.trainingDeptDisabledFont + "--";
				}
			}
			else
			{
				switch_text.text = string.Empty;
			}
		}
	}
}
