/*
 * Shows the multiplayer home tab, which its handler fills through messages: a menu, the user's
 * name, the online record, and a tournaments notice. The notice is hidden at init and shown by the
 * first ShowTournaments message; nothing here hides it again. Interaction and the selected entry's
 * payload pass straight through to the menu controller.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Multiplayer_TabRoot;

namespace DORNEMEX.UI.Screens.Multiplayer_Home
{
    /// <summary>
    /// The home tab of multiplayer: the menu of where to go next, the user's name and online
    /// record, and a notice when tournaments are running. Each menu entry's payload is the tab
    /// root's return value for it.
    /// </summary>
    public class Multiplayer_Home : AMachScreen
    {
        [SerializeField]
        private PopupVerticalMenuController_N19 m_menu;
        [SerializeField]
        private TextMeshProUGUI m_user_name_text;
        [SerializeField]
        private TextMeshProUGUI m_record_text;
        /// <summary>
        /// The notice object is shown or hidden as a whole; m_tournaments_text inside it holds the
        /// message.
        /// </summary>
        [SerializeField]
        private GameObject m_tournaments_notice;
        [SerializeField]
        private TextMeshProUGUI m_tournaments_text;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<List<PopupMenuDataElement_N19>>("SetMenu", set_menu);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetUserName", set_user_name);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetRecord", set_record);
            m_msg_handler_registry.RegisterImmediateAction<string>("ShowTournaments", show_tournaments);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_menu.SelectUp);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_menu.SelectDown);
            m_msg_handler_registry.RegisterAction("OnInteract", m_menu.Interact);
            m_msg_handler_registry.RegisterRequest<Multiplayer_TabRootReturn.ReturnValue>("GetSelectedOption", m_menu.GetSelectedPayload<Multiplayer_TabRootReturn.ReturnValue>);

            // Hidden until the handler reports running tournaments, so no notice appears when none
            // are found.
            m_tournaments_notice.SetActive(false);
        }

        private void set_menu(List<PopupMenuDataElement_N19> items)
        {
            // Each rebuild puts the selection on the first entry, which is "Return to Lobby" when
            // that entry is offered.
            string selected = items.Count > 0 ? items[0].GetId() : null;
            m_menu.Initialize(items, selected, m_anim_system);
        }

        private void set_user_name(string name)
        {
            m_user_name_text.text = name;
        }

        private void set_record(string record)
        {
            m_record_text.text = record;
        }

        /// <summary>
        /// Sets the text before showing the notice, so it never appears with stale text.
        /// </summary>
        private void show_tournaments(string text)
        {
            m_tournaments_text.text = text;
            m_tournaments_notice.SetActive(true);
        }
    }
}
