/*
 * Gathers the lobby rows under its own attach point in child order and gives them, with the lobby
 * data, starting id and animation system, to the inherited list setup; the vertical menu base
 * supplies moves and transitions.
 */
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    /// <summary>
    /// The lobby list; its rows are the children of the attach point.
    /// </summary>
    public class MultiplayerLobbyListVerticalMenuController : MachVerticalMenuController<MultiplayerLobbyListDataElement, MultiplayerLobbyListRow>
    {
        /// <summary>
        /// This is a separate field from the inherited m_list_attach_point, which is the one
        /// get_display_elements reads.
        /// </summary>
        [SerializeField] private Transform m_button_attach_point;

        public void Initialize(List<MultiplayerLobbyListDataElement> data_els, string starting_id, DORNEMEXAnimationSystem anim_sys)
        {
            List<MultiplayerLobbyListRow> rows = new List<MultiplayerLobbyListRow>();
            for (int i = 0; i < m_button_attach_point.childCount; ++i)
            {
                rows.Add(m_button_attach_point.GetChild(i).GetComponent<MultiplayerLobbyListRow>());
            }
            init_list_controller(data_els, rows, starting_id, anim_sys);
        }
    }
}
