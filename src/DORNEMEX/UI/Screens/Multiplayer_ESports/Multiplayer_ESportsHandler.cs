/*
 * Lists the running tournaments and a competition stats entry on the ESports tab. On init the menu
 * is shown with the stats entry alone while a coroutine fetches each series' tournament; when that
 * finishes, the flag clears and the menu is rebuilt. Accept is ignored while fetching. Afterwards
 * it plays the menu's interaction and reports the selected entry's payload to the tab root as a
 * confirm. FetchTournaments is static, so the competition stats handler reuses it with its own
 * list.
 */
using System.Collections;
using System.Collections.Generic;

using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Multiplayer_TabRoot;
using DORNEMEX.Utility.Coroutines;
using WebAPI.Responses;

namespace DORNEMEX.UI.Screens.Multiplayer_ESports
{
    /// <summary>
    /// The ESports tab. As it loads it asks the game server which tournaments run, one a series
    /// at most; until the answers are in it is doing network communication. Accept on a
    /// tournament reports the lobby list of its series' tournament lobbies; on the stats entry,
    /// the competition stats.
    /// </summary>
    public class Multiplayer_ESportsHandler : AMachScreenHandler<Multiplayer_TabRootReturn>
    {
        /// <summary>
        /// Filled by the fetch coroutine and read by show_tournaments and TournamentCount. While
        /// the fetch runs it may hold only the tournaments found so far.
        /// </summary>
        private readonly List<TRNEventInfo> m_tournaments = new List<TRNEventInfo>();
        /// <summary>
        /// True from init until fetch_tournaments ends. It blocks accept and makes
        /// doing_network_communication report a fetch in progress.
        /// </summary>
        private bool m_fetching;

        public Multiplayer_ESportsHandler() : base(typeof(Multiplayer_ESports).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        /// <summary>
        /// The tournaments found so far.
        /// </summary>
        public int TournamentCount()
        {
            return m_tournaments.Count;
        }

        /// <summary>
        /// The lobby list choice that shows a series' tournament lobbies.
        /// </summary>
        public static Multiplayer_TabRootReturn.ReturnValue GetTournamentSelection(LeagueType league)
        {
            // Any league other than these three, including the cup series, maps to the cup
            // tournament filter.
            switch (league)
            {
                case LeagueType.XFINITY:
                    return Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_XFINITY_TOURNAMENT;
                case LeagueType.TRUCK:
                    return Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_TRUCK_TOURNAMENT;
                case LeagueType.DIRT:
                    return Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_DIRT_TOURNAMENT;
                default:
                    return Multiplayer_TabRootReturn.ReturnValue.LOBBY_SELECTION_FILTER_CUP_TOURNAMENT;
            }
        }

        protected override string get_tab_name()
        {
            return "ESports";
        }

        protected override void mach_init()
        {
            m_fetching = true;
            show_tournaments();
            // The fetch runs on its own coroutine rather than in mach_update, so up and down keep
            // working while it waits on the server.
            DORNEMEXCoroutine.StartCoroutine(fetch_tournaments());
        }

        protected override bool doing_network_communication()
        {
            return m_fetching;
        }

        protected override void child_screen_deactivated()
        {
            // Clears any pending choice when the tab is left, so a selection made earlier is not
            // reported again.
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
                else if (m_input_state.ACCEPT_BTN && !m_fetching)
                {
                    ClearInput();
                    yield return m_screen.DoAction("OnInteract");
                    Multiplayer_TabRootReturn ret = new Multiplayer_TabRootReturn(HandlerAction.HA_CONFIRM);
                    ret.selection = m_screen.GetValue<Multiplayer_TabRootReturn.ReturnValue>("GetSelectedOption");
                    // mach_update does not end after reporting; the loop keeps running so the tab
                    // stays live under the tab root.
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
        /// Coroutine: adds to tournaments the event info of each series' tournament the game
        /// server runs, in the order of the valid leagues.
        /// </summary>
        public static IEnumerator FetchTournaments(INetGameModel ngm, List<TRNEventInfo> tournaments)
        {
            foreach (LeagueType league in LeagueManager.GetValidLeagues())
            {
                // Series without a tournament id from the net game model are skipped, so the list
                // holds at most one tournament per series.
                string tournament_id = ngm.GetTournamentIdForLeague(league);
                if (tournament_id == null)
                {
                    continue;
                }

                var get_info = new ProductiveCoroutine<TRNEventInfoResponse>(ngm.GetTournamentEventInfo(tournament_id));
                yield return get_info;
                // Skips a failed request or an empty answer, so one series' failure does not stop
                // the others.
                if (get_info.HasValue() && get_info.Value().EventInfo != null)
                {
                    tournaments.Add(get_info.Value().EventInfo);
                }
            }
        }

        private IEnumerator fetch_tournaments()
        {
            // The flag clears only after every league has been tried, and the menu is then rebuilt
            // from the full list.
            yield return FetchTournaments(GSProxy.gameState.GetNetGameModel(), m_tournaments);
            m_fetching = false;
            show_tournaments();
        }

        private void show_tournaments()
        {
            List<PopupMenuDataElement_N19> items = new List<PopupMenuDataElement_N19>();
            foreach (TRNEventInfo t in m_tournaments)
            {
                ILeagueInfo league_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(t.Config.League);
                string details = string.Format("{0}, {1} class", league_info.fullName, t.Config.TournamentClass);
                items.Add(make_item(t.TournamentId, t.Name, details, GetTournamentSelection(t.Config.League)));
            }
            // The stats entry is added on every rebuild, after all tournaments, so the menu is
            // never empty.
            items.Add(make_item("CompetitionStats", "Competition Stats", "Your online record and the tournaments running", Multiplayer_TabRootReturn.ReturnValue.COMPETITON_STATS));
            m_screen.DoImmediateAction("SetMenu", items);

            string status;
            if (m_fetching)
            {
                status = "Finding tournaments...";
            }
            else if (m_tournaments.Count == 0)
            {
                status = "No tournaments are running.";
            }
            else
            {
                status = string.Empty;
            }
            // Status text: searching while fetching, a notice when nothing was found, otherwise
            // empty.
            m_screen.DoImmediateAction("SetStatus", status);
        }

        private static PopupMenuDataElement_N19 make_item(string id, string label, string label2, Multiplayer_TabRootReturn.ReturnValue value)
        {
            PopupMenuDataElement_N19 item = new PopupMenuDataElement_N19(id, label, label2);
            item.SetPayload(value);
            return item;
        }
    }
}
