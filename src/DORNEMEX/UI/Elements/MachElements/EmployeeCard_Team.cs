/*
 * Shows one slot of a team roster in one of three layouts chosen in SetData. Enabled data with a
 * headshot shows the employee slot, with a border colored by the strongest of three ranks. Enabled
 * data without a headshot shows an open slot, with a plus sign only if the data is selectable.
 * Disabled data shows an empty slot with no darkener or shadow. SetData does not change the card's
 * own active state from IsVisible.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX.GameState;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class EmployeeCard_Team
	: AMachVisual
	, IMachListable<IMachMenuButtonDisplayable>
	, IMGIAnimatable
	{
		[SerializeField] private Image m_dept_border;
		[SerializeField] private Image m_headshot_image;
		[SerializeField] private GameObject m_darkener;
		[SerializeField] private Animator m_button_animator;

		[SerializeField] private GameObject m_employee_slot;
		[SerializeField] private GameObject m_available_slot;
		[SerializeField] private GameObject m_empty_slot;
		[SerializeField] private GameObject m_plus_sign;

		[SerializeField] private GameObject m_shadow;

		private void set_state_to_selected()
		{
			m_is_selected = true;
		}

		private void set_state_to_deselected()
		{
			m_is_selected = false;
		}

		private bool m_is_selected;
		private const bool IS_NOT_LOOPING = false;
		private const bool IS_SKIPPABLE = true;
		private const float PULSE_PAUSE = 0.25F;
		private const float COUNT_PAUSE = 0.06F;
		private IMachMenuButtonDisplayable m_data;

		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled())
			{
				// The sprite, not a separate flag, decides whether the slot holds an employee.
				Sprite temp_sprite = m_data.GetImage();

				if (temp_sprite != null)
				{
					// Each branch sets all four slot objects plus the darkener and shadow, so
					// switching layouts leaves nothing stale.
					m_employee_slot.SetActive(true);
					m_available_slot.SetActive(false);
					m_empty_slot.SetActive(false);
					m_plus_sign.SetActive(false);

					m_darkener.SetActive(true);

					m_shadow.SetActive(true);

					//load headshot
					m_headshot_image.sprite = temp_sprite;

					//find highest skill
					int engine_rank = m_data.GetInt5();
					int aero_rank = m_data.GetInt6();
					int suspension_rank = m_data.GetInt7();
					// Ties go to the earlier department: ranks 3, 7, 7 pick aero.
					int highest_rank = DORNEMEXMath.iMax(engine_rank, DORNEMEXMath.iMax(aero_rank, suspension_rank));

					//load border color
					if (engine_rank == highest_rank)
					{
						m_dept_border.color = MachStyleSupplier.junkColor;
					}
					else if (aero_rank == highest_rank)
					{
						m_dept_border.color = MachStyleSupplier.junkColor;
					}
					else if (suspension_rank == highest_rank)
					{
						m_dept_border.color = MachStyleSupplier.junkColor;
					}

					// Selection is re-applied only in this branch; the open and empty layouts
					// leave m_is_selected as it was.
					if (m_is_selected)
					{
						set_state_to_selected();
					}
					else
					{
						set_state_to_deselected();
					}
				}
				else
				{
					m_employee_slot.SetActive(false);
					m_available_slot.SetActive(true);
					m_empty_slot.SetActive(false);
					// An open slot that can't be picked shows no plus sign.
					m_plus_sign.SetActive(m_data.IsSelectable());

					m_darkener.SetActive(true);

					m_shadow.SetActive(true);
				}
			}
			else
			{
				// Disabled data shows the empty slot and drops the darkener and shadow.
				m_employee_slot.SetActive(false);
				m_available_slot.SetActive(false);
				m_empty_slot.SetActive(true);
				m_plus_sign.SetActive(false);

				m_darkener.SetActive(false);

				m_shadow.SetActive(false);
			}
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
		{
			set_state_to_selected();
		}

		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
		{
			yield break;
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
		{
			set_state_to_deselected();
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
		{
			return (m_data.IsEnabled());
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
		{
			return (m_data.IsSelectable());
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
		{
			return (m_data.IsVisible());
		}
	}
}
