/*
 * Shows the ESports tab's menu and status line, which its handler fills through messages. Each
 * SetMenu rebuilds the menu with its first entry selected. Interaction and the selected entry's
 * payload are passed straight through to the menu controller, so the handler reads the tab root's
 * choice directly from the payload.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Multiplayer_TabRoot;

namespace DORNEMEX.UI.Screens.Multiplayer_ESports
{
    /// <summary>
    /// The ESports tab: the tournaments the game server runs, one a series, and the user's
    /// competition stats. Each entry's payload is the tab root's return value for it.
    /// </summary>
    public class Multiplayer_ESports : AMachScreen
    {
        [SerializeField]
        private PopupVerticalMenuController_N19 m_menu;
        [SerializeField]
        private TextMeshProUGUI m_status_text;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<List<PopupMenuDataElement_N19>>("SetMenu", set_menu);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetStatus", set_status);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_menu.SelectUp);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_menu.SelectDown);
            m_msg_handler_registry.RegisterAction("OnInteract", m_menu.Interact);
            // The payload is read as a tab root return value, so each entry must carry one, as
            // make_item in the handler sets.
            m_msg_handler_registry.RegisterRequest<Multiplayer_TabRootReturn.ReturnValue>("GetSelectedOption", m_menu.GetSelectedPayload<Multiplayer_TabRootReturn.ReturnValue>);
        }

        private void set_menu(List<PopupMenuDataElement_N19> items)
        {
            // The handler adds the stats entry on every rebuild, so the menu it sends is not
            // empty. An empty list would select nothing.
            string selected = items.Count > 0 ? items[0].GetId() : null;
            m_menu.Initialize(items, selected, m_anim_system);
        }

        private void set_status(string text)
        {
            m_status_text.text = text;
        }
    }
}
