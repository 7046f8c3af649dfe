/*
 * Displays a swatch row that mirrors the data's color. SetData stores the data, sets visibility
 * and paints the swatch. Update repaints it every frame, so later color changes in the data appear
 * without another SetData call. Selection, arrows, enabling and stepping do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_ColorPicker : AMachVListSwitchable
    {
        [SerializeField] Image color_swatch;
        
        protected bool m_is_selected = false;
        
        public override IEnumerator Increment(bool is_at_edge) { yield break; }

        public override IEnumerator Decrement(bool is_at_edge) { yield break; }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system) {
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge) {
        }

        public override void SetEnabled(bool enable) { }

        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());
            Color color = m_data.GetColor();
            // Alpha is forced to 1 so the swatch always draws opaque; a data color with alpha 0.2
            // still shows fully.
            color.a = 1;
            color_swatch.color = color;
        }

        public override void OnSelected()
        {
        }

        public override void OnDeselected()
        {
        }

        void Update() {
            if (m_data != null) {
                Color color = m_data.GetColor();
                color.a = 1;
                color_swatch.color = color;
            }
            else {
                // Until SetData has supplied data, the swatch shows plain white.
                color_swatch.color = Color.white;
            }
        }
    }
}
