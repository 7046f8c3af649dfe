/*
 * Vertical decal picker whose visuals are the Mach_DecalPicker components under the button attach
 * point. Initialize hands them to the list controller. It then shows the set selector only when
 * the texture builder reports more than one decal set, and hides data entries beyond the decals in
 * the current set. Every selection change re-slides the list rect so the selection stays placed
 * relative to the middle of the set.
 */
using DORNEMEX.UI.ElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.PaintKitTextureBuilder;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class DecalPickerVerticalMenuController : MachVerticalMenuController<MachDecalListDataElement, Mach_DecalPicker>
    {
        [SerializeField]
        private TextMeshProUGUI m_decal_picker_text;

        [SerializeField]
        private GameObject m_decal_picker_set_selector;

        [SerializeField]
        private Transform m_button_attach_point;

        [SerializeField]
        private RectTransform m_rect_transform;

        [SerializeField]
        private float extra_offset_slide_y;

        /// <summary>
        /// Disables the entry, makes it unselectable and hides it, so navigation skips it and the
        /// layout drops it.
        /// </summary>
        private void decal_set_as_hidden(string id)
        {
            SetIsEnabledById(id, false);
            SetIsSelectableById(id, false);
            SetIsVisibleById(id, false);
        }

        public void Initialize(List<MachDecalListDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_system)
        {

            var decal_visuals = new List<Mach_DecalPicker>();
            for (int i = 0; i < m_button_attach_point.childCount; i++)
            {
                var child = m_button_attach_point.GetChild(i);
                var visual_ctrl = child.GetComponent<Mach_DecalPicker>();
                decal_visuals.Add(visual_ctrl);
            }

            init_list_controller(data_els, decal_visuals, starting_id, anim_system);

            // With one or zero decal sets there is nothing to switch between, so the set selector
            // is hidden; otherwise it shows the current set's label.
            if (PaintKitCarTextureBuilder.Instance.GetTotalDecalSets() <= 1)
            {
                m_decal_picker_set_selector.SetActive(false);
            }
            else
            {
                m_decal_picker_set_selector.SetActive(true);
                m_decal_picker_text.text = PaintKitCarTextureBuilder.Instance.GetDecalSetString();
            }

            //HIDE Extra Entries
            var decals_per_set = PaintKitCarTextureBuilder.Instance.GetTotalDecalsInSet();
            // Hides ids from decals_per_set up to but not including the last data entry. With 10
            // entries and 6 per set, ids "6", "7" and "8" are hidden and entry 9 is left as it is.
            for (int i = decals_per_set; i < data_els.Count - 1; i++)
            {
                decal_set_as_hidden(i.ToString());
            }

            // Edges are recomputed after hiding so that navigation stops at the last shown decal,
            // and the list is slid to the starting selection.
            UpdateControllerSelectableEdges();
            scroll_list();
        }

        public override void SelectUp()
        {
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

        /// <summary>
        /// Needs at least two display buttons, since the row spacing comes from the first two. With
        /// a spacing of -100, 6 decals per set and selection 1, half_pos is 3 - 1 = 2, so y is -200
        /// plus extra_offset_slide_y.
        /// </summary>
        private void scroll_list()
        {
            float offset_y = m_display_btns[1].transform.localPosition.y - m_display_btns[0].transform.localPosition.y;
            var set_size = PaintKitCarTextureBuilder.Instance.GetTotalDecalsInSet();
            var half_set_size = (float)set_size * 0.5f;
            var half_pos = half_set_size - m_selected_display_idx;
            var anchored_pos = m_rect_transform.anchoredPosition;
            anchored_pos.y = (offset_y * half_pos) + extra_offset_slide_y;
            m_rect_transform.anchoredPosition = anchored_pos;
        }
    }
}
