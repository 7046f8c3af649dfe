/*
 * Fills a slot in the vertical list with a row that only keeps the data handed to it. Selection,
 * interaction, stepping, visuals, arrows and enabling all do nothing, and it offers no attach
 * point.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{

    public class MachVerticalList_BlankLine : AMachVerticalListBase
    {
        /// <summary>
        /// Only stores the data. Unlike the other rows it never reads visibility, so the GameObject
        /// keeps whatever active state it already had.
        /// </summary>
        public override void SetData(IMachMenuButtonDisplayable data) {
            m_data = data;
        }

        public override void OnSelected() { }

        public override void OnDeselected() { }

        public override IEnumerator OnInteracted() { yield break; }

        public override IEnumerator Increment(bool is_at_edge) { yield break; }

        public override IEnumerator Decrement(bool is_at_edge) { yield break; }

        public override void InitVisuals(bool is_at_low_edge,
                                         bool is_at_high_edge,
                                         DORNEMEXAnimationSystem anim_system) {
        }

        public override void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge) {
        }

        public override void SetEnabled(bool enable) { }

        public override GameObject GetAttachPoint() { return null; }
    }
}
