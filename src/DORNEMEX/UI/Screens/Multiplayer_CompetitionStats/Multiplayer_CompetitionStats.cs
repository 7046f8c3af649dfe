/*
 * Shows the competition stats screen that its handler fills through messages: a record line, a
 * status line and a vertical list. Each SetList rebuilds the list and selects its first entry, or
 * nothing when the list is empty. A refresh therefore puts the selection back at the top.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_CompetitionStats
{
    /// <summary>
    /// The user's online record, in all and by series, and the tournaments running now.
    /// </summary>
    public class Multiplayer_CompetitionStats : AMachScreen
    {
        [SerializeField]
        private TextMeshProUGUI m_record_text;
        [SerializeField]
        private PopupVerticalMenuController_N19 m_list;
        [SerializeField]
        private TextMeshProUGUI m_status_text;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetRecord", set_record);
            m_msg_handler_registry.RegisterImmediateAction<List<PopupMenuDataElement_N19>>("SetList", set_list);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetStatus", set_status);
            // Up and down go straight to the list controller, which moves the highlight itself.
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_list.SelectUp);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_list.SelectDown);
        }

        private void set_record(string text)
        {
            m_record_text.text = text;
        }

        private void set_list(List<PopupMenuDataElement_N19> items)
        {
            // The first item's id becomes the selection; an empty list passes null.
            m_list.Initialize(items, items.Count > 0 ? items[0].GetId() : null, m_anim_system);
        }

        private void set_status(string text)
        {
            m_status_text.text = text;
        }
    }
}
