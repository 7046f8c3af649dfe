/*
 * Shows the lobby list, a title and a status line, and answers the handler's messages by name. The
 * handler sends lobbies and status text, moves the selection, starts interaction through an action
 * it can wait on, and reads the selected lobby's int payload.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_MachLobbySelect
{
    /// <summary>
    /// The list of lobbies to join, with a line telling how the list stands (loading, empty). A
    /// lobby's payload is its place in the handler's lobby list.
    /// </summary>
    public class Multiplayer_MachLobbySelect : AMachScreen
    {
        [SerializeField]
        private TextMeshProUGUI m_title_text;
        [SerializeField]
        private MultiplayerLobbyListVerticalMenuController m_lobby_list;
        [SerializeField]
        private TextMeshProUGUI m_status_text;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<List<MultiplayerLobbyListDataElement>>("SetLobbies", set_lobbies);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetStatus", set_status);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_lobby_list.SelectUp);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_lobby_list.SelectDown);
            m_msg_handler_registry.RegisterAction("OnInteract", m_lobby_list.Interact);
            // The payload stands for a place in the handler's list, so it holds only for the list
            // last sent.
            m_msg_handler_registry.RegisterRequest<int>("GetSelectedLobby", m_lobby_list.GetSelectedPayload<int>);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return base.mach_transition_on();
            yield return m_lobby_list.TransitionOn();
        }

        private void set_title(string title)
        {
            m_title_text.text = title;
        }

        /// <summary>
        /// The lobby selected before stays selected when it is still listed.
        /// </summary>
        private void set_lobbies(List<MultiplayerLobbyListDataElement> lobbies)
        {
            string selected = null;
            // With no lobbies the selection is null. Otherwise the first lobby is the fallback,
            // replaced by the previous selection when its id is still in the new list. With L2
            // selected before and a new list of L1, L2, L3, L2 stays selected; with L2 gone, L1 is
            // selected.
            if (lobbies.Count > 0)
            {
                selected = lobbies[0].GetId();
                // The current id is read only when the old list has a selectable entry, so a first
                // or empty list gives no previous selection.
                string previous = m_lobby_list.GetSelectableElementCount() > 0 ? m_lobby_list.GetCurrentSelectedID() : null;
                foreach (MultiplayerLobbyListDataElement l in lobbies)
                {
                    if (l.GetId() == previous)
                    {
                        selected = previous;
                    }
                }
            }
            m_lobby_list.Initialize(lobbies, selected, m_anim_system);
        }

        private void set_status(string text)
        {
            m_status_text.text = text;
        }
    }
}
