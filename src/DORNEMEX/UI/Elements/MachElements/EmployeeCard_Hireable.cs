/*
 * Shows a hireable employee as a headshot inside a border colored for the employee's strongest
 * department. SetData takes the highest of the three ranks from GetInt5, GetInt6 and GetInt7, then
 * checks engine, aero and suspension in that order, and the first rank that matches the maximum
 * sets the border. Selection is kept only in m_is_selected, and the enabled, selectable and
 * visible queries are passed through to the data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class EmployeeCard_Hireable
	: AMachVisual
	, IMachListable<IMachMenuButtonDisplayable>
	, IMGIAnimatable
	{
		[SerializeField] private Image m_dept_border;
		[SerializeField] private Image m_headshot_image;
		[SerializeField] private GameObject m_darkener;
		[SerializeField] private Animator m_button_animator;
		/// <summary>
		/// When set, the darkener overlay is hidden.
		/// </summary>
		[SerializeField] private bool m_display_only;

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

			// Disabled data leaves the headshot and border unchanged; only visibility and the
			// darkener are updated.
			if (m_data.IsEnabled())
			{
				//load headshot
				if (m_data.GetImage() != null)
				{
					m_headshot_image.sprite = m_data.GetImage();
				}

				//find highest skill
				int engine_rank = m_data.GetInt5();
				int aero_rank = m_data.GetInt6();
				int suspension_rank = m_data.GetInt7();
				// Ties go to the earlier department: ranks 5, 5, 2 pick engine.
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

				if (m_is_selected)
				{
					set_state_to_selected();
				}
				else
				{
					set_state_to_deselected();
				}
			}

			this.gameObject.SetActive(m_data.IsVisible());
			// Runs for enabled and disabled data alike.
			m_darkener.SetActive(!m_display_only);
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
