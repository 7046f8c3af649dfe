/*
 * Shows one sprite from a bound list item and tracks whether the list has it selected. SetData
 * stores the item, sets visibility from it and pushes its image at once. Update then pushes the
 * image again every frame, so a change in the item's image shows without another SetData. The
 * list's selection calls only flip m_is_selected, and that flag survives SetData, so a reused
 * element bound to new data keeps its selection.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class SmallTrackListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{
		[SerializeField] private Image m_image;
		private bool m_is_selected = false;
		/// <summary>
		/// Kept after SetData and read every frame; while it is null, the sprite is cleared.
		/// </summary>
		private IMachMenuButtonDisplayable m_data;

		private void set_state_to_regular()
		{
		}

		private void set_state_to_disabled()
		{
		}

		private void set_state_to_selected()
		{
			m_is_selected = true;
		}

		private void set_state_to_deselected()
		{
			if(!m_data.IsEnabled())
			{
				set_state_to_disabled();
			}
			else
			{
				set_state_to_regular();
			}

			m_is_selected = false;
		}

		private void update_helper(Sprite image)
		{
			m_image.sprite = image;
		}
		
		private void do_update()
		{
			if(m_data != null)
			{
				update_helper(m_data.GetImage());
			}
			else
			{
				update_helper(null);
			}
		}

		private void Update()
		{
			do_update();
		}

		#region Interface
		#pragma warning disable CS0109

		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if(m_data.IsEnabled())
			{
				if(m_is_selected)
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

			// Visibility is applied before the image push, so a hidden element still gets its
			// sprite.
			gameObject.SetActive(m_data.IsVisible());
			do_update();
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
