/*
 * Fills the competition stats screen on init with the first player's total record and the
 * per-series rows, and reports network communication while tournaments are fetched. The update
 * coroutine first waits for the same tournament fetch the ESports tab uses. It then clears the
 * fetching flag, rebuilds the list so the tournaments join the series rows, and reports any error
 * from the net game model. Only after that does it read input: up and down move the selection, and
 * accept or cancel returns back.
 */
using System.Collections;
using System.Collections.Generic;

using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Multiplayer_ESports;
using WebAPI.Responses;

namespace DORNEMEX.UI.Screens.Multiplayer_CompetitionStats
{
    /// <summary>
    /// Shows the first player's online races and wins, in all and in each series, then asks the
    /// game server for the tournaments it runs. Accept or cancel goes back.
    /// </summary>
    public class Multiplayer_CompetitionStatsHandler : AMachScreenHandler<Multiplayer_CompetitionStatsReturn>
    {
        /// <summary>
        /// Index of the player whose records are read, for both the totals and each track.
        /// </summary>
        private const int PLAYER = 0;

        /// <summary>
        /// Filled by FetchTournaments during mach_update and read by show_list, which adds one row
        /// per entry.
        /// </summary>
        private readonly List<TRNEventInfo> m_tournaments = new List<TRNEventInfo>();
        /// <summary>
        /// True from init until the fetch ends. doing_network_communication reports it, and
        /// show_list picks its status text from it.
        /// </summary>
        private bool m_fetching;

        public Multiplayer_CompetitionStatsHandler() : base(typeof(Multiplayer_CompetitionStats).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        protected override void mach_init()
        {
            m_screen.DoImmediateAction("SetRecord", string.Format("Online races: {0}   Wins: {1}",
                GSProxy.playerState.GetPlayerTotalMultiplayerRaces(PLAYER), GSProxy.playerState.GetPlayerTotalMultiplayerWins(PLAYER)));
            m_fetching = true;
            show_list();
        }

        protected override bool doing_network_communication()
        {
            return m_fetching;
        }

        protected override IEnumerator mach_update()
        {
            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
            yield return Multiplayer_ESportsHandler.FetchTournaments(ngm, m_tournaments);
            // Cleared before show_list, so the status moves from searching to either the
            // no-tournaments message or empty text.
            m_fetching = false;
            show_list();
            // The list already shows any tournaments that did arrive before the error is reported.
            if (ngm.HasError())
            {
                yield return MultiplayerErrorHelper.ReportErrors(ngm, null);
            }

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
                else if (m_input_state.ACCEPT_BTN || m_input_state.CANCEL_BTN)
                {
                    ClearInput();
                    // Both buttons lead back; this screen has no entry to act on.
                    SetReturnValue(new Multiplayer_CompetitionStatsReturn(HandlerAction.HA_BACK));
                    yield break;
                }
                yield return null;
            }
        }

        public override Multiplayer_CompetitionStatsReturn GetExitValue()
        {
            return new Multiplayer_CompetitionStatsReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// A series' record sums the online races and wins at each of its tracks.
        /// </summary>
        private void show_list()
        {
            ILeagueManager leagues = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
            List<PopupMenuDataElement_N19> items = new List<PopupMenuDataElement_N19>();
            foreach (LeagueType lt in LeagueManager.GetValidLeagues())
            {
                int races = 0;
                int wins = 0;
                // Example: a series with two tracks whose records hold 3 races and 1 win, and 2
                // races and 0 wins, shows "5 races, 1 wins".
                ITrackList tracks = leagues.GetLeagueDataProvider(lt).trackList;
                for (int i = 0; i < tracks.Count; ++i)
                {
                    TrackRecord record = GSProxy.playerState.GetTrackRecord(lt, tracks[i].id, PLAYER);
                    races += record.mp_races;
                    wins += record.mp_wins;
                }
                items.Add(new PopupMenuDataElement_N19(lt.ToString(), leagues.GetLeagueInfo(lt).fullName,
                    string.Format("{0} races, {1} wins", races, wins)));
            }

            // Tournament rows come after all series rows, in the order they were fetched.
            foreach (TRNEventInfo t in m_tournaments)
            {
                items.Add(new PopupMenuDataElement_N19(t.TournamentId, t.Name,
                    string.Format("{0}, {1} class tournament", leagues.GetLeagueInfo(t.Config.League).fullName, t.Config.TournamentClass)));
            }
            m_screen.DoImmediateAction("SetList", items);
            m_screen.DoImmediateAction("SetStatus", m_fetching ? "Finding tournaments..." : (m_tournaments.Count == 0 ? "No tournaments are running." : string.Empty));
        }
    }
}
