/*
 * Fills the home tab's menu, user name and online record on init and again each time the tab
 * becomes active, so the lobby entry follows the current connection. The update loop moves the
 * selection up and down. On accept, it plays the menu interaction and reports the selected entry's
 * payload to the tab root as a confirm. Leaving the tab clears any pending choice.
 * ShowTournamentsAvailable is public so another caller can pass in the count of running
 * tournaments.
 */
using System.Collections;
using System.Collections.Generic;

using DORNEMEX.GameState;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Multiplayer_TabRoot;

namespace DORNEMEX.UI.Screens.Multiplayer_Home
{
    /// <summary>
    /// The home tab: accept on an entry reports it to the tab root (the lobbies, the driver
    /// choice, or back to the lobby the user is still in).
    /// </summary>
    public class Multiplayer_HomeHandler : AMachScreenHandler<Multiplayer_TabRootReturn>
    {
        public Multiplayer_HomeHandler() : base(typeof(Multiplayer_Home).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        /// <summary>
        /// Tells the user how many tournaments are running; the ESports tab lists them.
        /// </summary>
        public void ShowTournamentsAvailable(int count)
        {
            // Picks singular or plural text: 1 gives "1 tournament is running...", and 3 gives "3
            // tournaments are running...".
            string text = count == 1 ? "1 tournament is running. See ESports." : count + " tournaments are running. See ESports.";
            m_screen.DoImmediateAction("ShowTournaments", text);
        }

        protected override string get_tab_name()
        {
            return "Home";
        }

        protected override void mach_init()
        {
            refresh_display();
        }

        protected override void child_screen_activated()
        {
            // Rebuilding on each activation adds or drops the "Return to Lobby" entry as the
            // connection changed while another tab was shown.
            refresh_display();
        }

        protected override void child_screen_deactivated()
        {
            // Clears the pending choice so the tab root does not act on it again after switching
            // tabs.
            SetReturnValue(null);
        }

        protected override IEnumerator mach_update()
        {
            while (true)
            {
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.ACCEPT_BTN)
                {
                    ClearInput();
                    yield return m_screen.DoAction("OnInteract");
                    Multiplayer_TabRootReturn ret = new Multiplayer_TabRootReturn(HandlerAction.HA_CONFIRM);
                    ret.selection = m_screen.GetValue<Multiplayer_TabRootReturn.ReturnValue>("GetSelectedOption");
                    // The loop does not end after reporting; the tab stays live and the tab root
                    // decides what happens next.
                    SetReturnValue(ret);
                }
                yield return null;
            }
        }

        public override Multiplayer_TabRootReturn GetExitValue()
        {
            return new Multiplayer_TabRootReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// Going back to a lobby is offered only while the user is still in one.
        /// </summary>
        private void refresh_display()
        {
            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
            List<PopupMenuDataElement_N19> items = new List<PopupMenuDataElement_N19>();
            // Both the model and its connection must exist; otherwise the entry is left out and
            // "Lobbies" comes first.
            if (ngm != null && ngm.Connection() != null)
            {
                items.Add(make_item("Return to Lobby", "Go back to the lobby you are in", Multiplayer_TabRootReturn.ReturnValue.LOBBY_VIEWER));
            }
            items.Add(make_item("Lobbies", "Join or host an online race", Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION));
            items.Add(make_item("Select Driver", "Choose the series and driver you race as", Multiplayer_TabRootReturn.ReturnValue.DRIVER_SELECTION));
            m_screen.DoImmediateAction("SetMenu", items);

            // The first player's totals are shown, the same player the competition stats screen
            // reads.
            const int player = 0;
            m_screen.DoImmediateAction("SetUserName", PlatformProxy.platformUserFeatures.GetUserInfo().name);
            m_screen.DoImmediateAction("SetRecord", string.Format("Online races: {0}   Wins: {1}",
                GSProxy.playerState.GetPlayerTotalMultiplayerRaces(player), GSProxy.playerState.GetPlayerTotalMultiplayerWins(player)));
        }

        private static PopupMenuDataElement_N19 make_item(string label, string label2, Multiplayer_TabRootReturn.ReturnValue value)
        {
            // The return value's name doubles as the entry id, so each value can appear at most
            // once in the menu with a distinct id.
            PopupMenuDataElement_N19 item = new PopupMenuDataElement_N19(value.ToString(), label, label2);
            item.SetPayload(value);
            return item;
        }
    }
}
