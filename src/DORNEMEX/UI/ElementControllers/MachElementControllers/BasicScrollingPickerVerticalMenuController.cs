/*
 * Vertical picker menu that collects its image pickers from the children of an attach point and
 * hands them, with the data, to the base list controller. After setup and after every move up or
 * down, it slides a RectTransform so the selected picker sits at a fixed spot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	using DORNEMEX.UI.Elements.MachElements;

	public class BasicScrollingPickerVerticalMenuController : MachVerticalMenuController<MachBasicMenuDataElement, Mach_BasicImagePicker>
	{
		[SerializeField]
		private Transform m_button_attach_point;

		[SerializeField]
		private RectTransform m_rect_transform;

		[SerializeField]
		private float extra_offset_slide_y;

		public BasicScrollingPickerVerticalMenuController(): base() { }

		/// <summary>
		/// Disables the entry with this id, removes it from selection and hides it through the base
		/// controller.
		/// </summary>
		private void decal_set_as_hidden(string id)
		{
			SetIsEnabledById(id, false);
			SetIsSelectableById(id, false);
			SetIsVisibleById(id, false);
		}
		
		public void Initialize(List<MachBasicMenuDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_system)
		{
			List<Mach_BasicImagePicker> pickers = new List<Mach_BasicImagePicker>();

			//parse the buttonAttachPoint for halp
			for (int i = 0; i < m_button_attach_point.childCount; i++)
			{
				Transform child = m_button_attach_point.GetChild(i);
				Mach_BasicImagePicker theCardDecal = child.GetComponent<Mach_BasicImagePicker>();
				pickers.Add(theCardDecal);
			}

			init_list_controller(data_els, pickers, starting_id, anim_system);

			UpdateControllerSelectableEdges();

			scroll_list();
		}
		
		public override void SelectUp()
		{
			// Moves and scrolls only while the controller is enabled.
			if (m_is_enabled)
			{
				base.SelectUp();

				scroll_list();
			}
		}

		public override void SelectDown()
		{
			if (m_is_enabled)
			{
				base.SelectDown();

				scroll_list();
			}
		}

		private void scroll_list()
		{
			int displayed_list_count = m_button_attach_point.childCount;
			// Row spacing comes from the first two display buttons, so at least two must exist.
			float spacing = m_display_btns[1].transform.localPosition.y - m_display_btns[0].transform.localPosition.y;

			float slide_offset = displayed_list_count * .5f;
			float total_offset = slide_offset - m_selected_display_idx;
			
			// move it down because we want selection in the Middle
			total_offset -= .5f;

			Vector2 anchored_vector = m_rect_transform.anchoredPosition;
			// With 5 children and selected index 2: 2.5 - 2 - 0.5 = 0, so y equals
			// extra_offset_slide_y. Index 3 gives -1, which shifts the list by one spacing.
			anchored_vector.y = spacing * total_offset + extra_offset_slide_y;
			m_rect_transform.anchoredPosition = anchored_vector;
		}
	}
}
