/*
 * Collects the driver rows under this controller's own attach point and passes them, with the
 * entry data, starting id and animation system, to the inherited list setup; moves and transitions
 * come from the vertical menu base.
 */
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    /// <summary>
    /// A lobby's entry list; its rows are the children of the attach point.
    /// </summary>
    public class MultiplayerEntryListVerticalMenuController : MachVerticalMenuController<MultiplayerEntryListDataElement, MultiplayerEntryListDriverRow>
    {
        [SerializeField] private Transform m_button_attach_point;

        public void Initialize(List<MultiplayerEntryListDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
        {
            List<MultiplayerEntryListDriverRow> rows = new List<MultiplayerEntryListDriverRow>();
            // Rows are taken in child order and none are skipped, so the list holds one entry for
            // each child.
            for (int i = 0; i < m_button_attach_point.childCount; ++i)
            {
                rows.Add(m_button_attach_point.GetChild(i).GetComponent<MultiplayerEntryListDriverRow>());
            }
            init_list_controller(data_els, rows, starting_id, anim_sys);
        }
    }
}
