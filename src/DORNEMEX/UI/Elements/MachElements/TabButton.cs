/*
 * A tab button that shows its bound item's label and switches its animator between normal and
 * highlighted states. Disabled and regular both use the normal state, so only selection changes
 * the look. The selection flag survives SetData, so rebinding keeps the highlight.
 */
using UnityEngine;
using System.Collections;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class TabButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable 
	{
		[SerializeField]
		private TextMeshProUGUI m_tab_selected_text;
		[SerializeField]
		private Animator m_button_animator;
		/// <summary>
		/// Set and cleared only by the state setters; SetData reads it to restore the highlight.
		/// </summary>
		private bool m_is_selected = false;
		private IMachMenuButtonDisplayable m_data;

		int normal_anim = Animator.StringToHash("Button_Normal");
		int highlighted_anim = Animator.StringToHash("Button_Highlighted");

		private void set_state_to_regular()
		{
			// Update(0) applies the new state's pose in the same frame instead of waiting for the
			// animator's next tick.
			m_button_animator.Play(normal_anim);
			m_button_animator.Update(0);
		}

		private void set_state_to_disabled()
		{
			m_button_animator.Play(normal_anim);
			m_button_animator.Update(0);
		}

		private void set_state_to_selected()
		{
			m_button_animator.Play(highlighted_anim);
			m_button_animator.Update(0);

			m_is_selected = true;
		}

		/// <summary>
		/// Reads m_data, so SetData must have run before the list deselects this tab.
		/// </summary>
		private void set_state_to_deselected()
		{
			if (!m_data.IsEnabled())
			{
				set_state_to_disabled();
			}
			else
			{
				set_state_to_regular();
			}

			m_is_selected = false;
		}

		#region Interface
		#pragma warning disable CS0109

		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled())
			{
				// The label is written only for enabled data; disabled data keeps the previous
				// label.
				m_tab_selected_text.text = m_data.GetLabel();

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

			gameObject.SetActive(m_data.IsVisible());
		}

		public void InitVisuals(DORNEMEXAnimationSystem anim_sys)
		{

		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
		{
			set_state_to_selected();
		}

		System.Collections.IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
		{
			yield break;
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
		{
			set_state_to_deselected();
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
		{
			return m_data.IsEnabled();
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
		{
			return m_data.IsSelectable();
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
		{
			return m_data.IsVisible();
		}

		#endregion
	}
}
