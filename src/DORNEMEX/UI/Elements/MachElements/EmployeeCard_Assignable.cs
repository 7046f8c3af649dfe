/*
 * Fills an assignable employee card with a name, a headshot framed by a department-colored border,
 * a "+N" stat colored by another department index, and a tag shown when the employee is already on
 * a team. get_department_color casts each index to TeamDepartmentType, and values outside its
 * cases come back white. Disabled data hides the border, tag, name and stat through
 * enable_display(false) and clears selection. SetData must come before the other interface
 * methods, because they all read m_data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class EmployeeCard_Assignable
	: AMachVisual
	, IMachListable<IMachMenuButtonDisplayable>
	, IMGIAnimatable
	{
		[SerializeField] private Image m_headshot_image;
		[SerializeField] private Image m_headshot_border;
		[SerializeField] private TextMeshProUGUI m_name;
		[SerializeField] private TextMeshProUGUI m_stat;
		[SerializeField] private GameObject m_assigned_display;
		[SerializeField] private Image m_assigned_back;
		[SerializeField] private TextMeshProUGUI m_assigned_text;
		[SerializeField] private Animator m_button_animator;

		private void set_state_to_regular()
		{
		}

		/// <summary>
		/// Hides the card's contents and drops selection, so a later enabled reload starts
		/// deselected.
		/// </summary>
		private void set_state_to_disabled()
		{
			enable_display(false);

			if (m_is_selected)
			{
				m_is_selected = false;
			}
		}

		private void set_state_to_selected()
		{
			m_is_selected = true;
		}

		private void set_state_to_deselected()
		{
			if (!m_data.IsEnabled())
			{
				set_state_to_disabled();
			}

			m_is_selected = false;
		}

		private bool m_is_selected;
		private IMachMenuButtonDisplayable m_data;

		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled())
			{
				// Restores the elements that an earlier disabled load hid.
				enable_display(true);

				m_name.text = m_data.GetTitle();

				m_headshot_image.sprite = m_data.GetImage();

				// The department index from GetInt3 sets the border color.
				m_headshot_border.color = get_department_color(m_data.GetInt3()); //department type

				// A value of 4 shows "+4".
				m_stat.text = "+" + m_data.GetInt();

				m_stat.color = get_department_color(m_data.GetInt2());

				//display this if I am already on a team
				if (m_data.GetInt4() >= 0)
				{
					// GetInt4 holds the current team's department index; a negative value means
					// unassigned and hides the tag.
					m_assigned_display.SetActive(true);

					Color temp_color = get_department_color(m_data.GetInt4());

					m_assigned_back.color = temp_color;
				}
				else
				{
					m_assigned_display.SetActive(false);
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
			else
			{
				set_state_to_disabled();
			}

			this.gameObject.SetActive(m_data.IsVisible());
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

		/// <summary>
		/// Indexes outside the three listed departments fall back to white.
		/// </summary>
		private Color get_department_color(int dept_idx)
		{
			switch ((TeamDepartmentType)dept_idx)
			{
				case TeamDepartmentType.TDT_ENGINE: return MachStyleSupplier.junkColor;
				case TeamDepartmentType.TDT_CHASSIS: return MachStyleSupplier.junkColor;
				case TeamDepartmentType.TDT_SUSPENSION: return MachStyleSupplier.junkColor;
				default: return Color.white;
			}
		}

		/// <summary>
		/// The headshot image itself is not toggled, only its border, the assigned tag, the name
		/// and the stat.
		/// </summary>
		private void enable_display(bool show)
		{
			m_headshot_border.gameObject.SetActive(show);
			m_assigned_display.SetActive(show);
			m_name.gameObject.SetActive(show);
			m_stat.gameObject.SetActive(show);
		}
	}
}
