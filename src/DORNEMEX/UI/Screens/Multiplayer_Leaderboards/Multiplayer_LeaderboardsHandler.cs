/*
 * Drives the leaderboard tab: it keeps the chosen series, track and driving aids, rebuilds the
 * filter rows on the screen, and fetches the matching lap times from the net game model.
 * mach_update runs once per frame; a pending fetch runs first, then at most one input is handled.
 * After left or right, filters_changed compares the screen's values with the kept ones and marks a
 * fetch when any of them differ. A series change also rebuilds the rows, because the track list
 * belongs to the series.
 */
using System.Collections;
using System.Collections.Generic;

using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Multiplayer_TabRoot;
using DORNEMEX.Utility.Coroutines;

namespace DORNEMEX.UI.Screens.Multiplayer_Leaderboards
{
    /// <summary>
    /// The leaderboards tab: up and down move between the series, track and driving aids
    /// choices, left and right change them, and each change asks the game server for the
    /// leaderboard again. It starts on the current series' first track with normal aids.
    /// </summary>
    public class Multiplayer_LeaderboardsHandler : AMachScreenHandler<Multiplayer_TabRootReturn>
    {
        /// <summary>
        /// m_track is null until show_filters picks the series' first track, and it stays null when
        /// the series has no tracks; fetch_leaderboard treats null as nothing to fetch.
        /// </summary>
        private LeagueType m_league;
        private TrackId m_track;
        private LeaderboardHelper.DrivingAidsMode m_aids = LeaderboardHelper.DrivingAidsMode.Normal;
        /// <summary>
        /// True only while the server request is outstanding; doing_network_communication reports
        /// it.
        /// </summary>
        private bool m_fetching;
        /// <summary>
        /// Starts true, so the first pass of mach_update fetches the board for the starting
        /// filters.
        /// </summary>
        private bool m_needs_fetch = true;

        public Multiplayer_LeaderboardsHandler() : base(typeof(Multiplayer_Leaderboards).ToString(), HandlerAction.HA_PRESENT)
        {
        }

        /// <summary>
        /// Minutes, seconds and thousandths: 75.5 gives "1:15.500".
        /// </summary>
        public static string FormatLapTime(float seconds)
        {
            // The cast truncates toward zero, and the remainder is padded to two digits before the
            // point: 125.25 gives minutes 2 and remainder 5.25, so "2:05.250".
            int minutes = (int)(seconds / 60.0f);
            return string.Format("{0}:{1:00.000}", minutes, seconds - minutes * 60.0f);
        }

        protected override string get_tab_name()
        {
            return "Leaderboards";
        }

        protected override void mach_init()
        {
            // The tab opens on the current league; clearing m_track lets show_filters choose that
            // league's first track.
            m_league = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            m_track = null;
            show_filters(Multiplayer_Leaderboards.SERIES_ID);
        }

        protected override bool doing_network_communication()
        {
            return m_fetching;
        }

        protected override IEnumerator mach_update()
        {
            while (true)
            {
                // The flag is cleared before fetching; input is not read again until the fetch has
                // finished.
                if (m_needs_fetch)
                {
                    m_needs_fetch = false;
                    yield return fetch_leaderboard();
                }

                // Only one input is handled per pass, in this order of priority.
                if (m_input_state.UP)
                {
                    m_screen.DoImmediateAction("SelectUp");
                }
                else if (m_input_state.DOWN)
                {
                    m_screen.DoImmediateAction("SelectDown");
                }
                else if (m_input_state.LEFT)
                {
                    yield return m_screen.DoAction("SelectLeft");
                    filters_changed();
                }
                else if (m_input_state.RIGHT)
                {
                    yield return m_screen.DoAction("SelectRight");
                    filters_changed();
                }
                // Waits one frame before input is read again.
                yield return null;
            }
        }

        public override Multiplayer_TabRootReturn GetExitValue()
        {
            return new Multiplayer_TabRootReturn(HandlerAction.HA_EXIT);
        }

        /// <summary>
        /// A new series brings its own tracks, starting on the first.
        /// </summary>
        private void filters_changed()
        {
            LeagueType league = m_screen.GetValue<LeagueType>("GetSeries");
            TrackId track = m_screen.GetValue<TrackId>("GetTrack");
            LeaderboardHelper.DrivingAidsMode aids = m_screen.GetValue<LeaderboardHelper.DrivingAidsMode>("GetDrivingAids");
            // When all three match the kept values, no fetch is marked.
            if (league == m_league && track == m_track && aids == m_aids)
            {
                return;
            }

            m_aids = aids;
            // A new series resets the track to null so show_filters picks that series' first
            // track, and the rows are rebuilt with the series row still selected. Otherwise the
            // track read from the screen is kept.
            if (league != m_league)
            {
                m_league = league;
                m_track = null;
                show_filters(Multiplayer_Leaderboards.SERIES_ID);
            }
            else
            {
                m_track = track;
            }
            m_needs_fetch = true;
        }

        private void show_filters(string selected_row)
        {
            ILeagueManager leagues = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;

            List<MachVListBasicControlNode> series = new List<MachVListBasicControlNode>();
            foreach (LeagueType lt in LeagueManager.GetValidLeagues())
            {
                series.Add(MachDataElementUtil.CreateControlNode(lt, leagues.GetLeagueInfo(lt).fullName));
            }

            List<MachVListBasicControlNode> tracks = new List<MachVListBasicControlNode>();
            ITrackList track_list = leagues.GetLeagueDataProvider(m_league).trackList;
            for (int i = 0; i < track_list.Count; ++i)
            {
                tracks.Add(MachDataElementUtil.CreateControlNode(track_list[i].id, track_list[i].trackName));
            }
            // m_track is filled only when it is unset, so a track already chosen in the same
            // series survives a rebuild.
            if (m_track == null && track_list.Count > 0)
            {
                m_track = track_list[0].id;
            }

            LeaderboardFilters filters = new LeaderboardFilters();
            filters.series = series;
            filters.selectedSeries = m_league.ToString();
            filters.tracks = tracks;
            // With no tracks, the track row gets a null selection.
            filters.selectedTrack = m_track != null ? m_track.ToString() : null;
            // The aids row is built from the DrivingAidsMode type itself.
            filters.drivingAids = MachDataElementUtil.CreateControlNodes(typeof(LeaderboardHelper.DrivingAidsMode));
            filters.selectedDrivingAids = m_aids.ToString();
            filters.selectedRow = selected_row;
            m_screen.DoImmediateAction("SetFilters", filters);
        }

        private IEnumerator fetch_leaderboard()
        {
            List<MachMultiplayerGlobalLeaderboardRowDataElement> rows = new List<MachMultiplayerGlobalLeaderboardRowDataElement>();
            // Without a track, the board is cleared and no request is sent.
            if (m_track == null)
            {
                m_screen.DoImmediateAction("SetLeaderboard", rows);
                m_screen.DoImmediateAction("SetStatus", "No tracks.");
                yield break;
            }

            m_fetching = true;
            m_screen.DoImmediateAction("SetStatus", "Loading...");
            INetGameModel ngm = GSProxy.gameState.GetNetGameModel();
            var get_entries = new ProductiveCoroutine<List<NetLeaderboardEntry>>(ngm.GetLeaderboard(m_track, m_league, m_aids));
            yield return get_entries;
            m_fetching = false;

            // When the request produced no value, rows stays empty and the status reads the same
            // as for an empty board.
            if (get_entries.HasValue())
            {
                List<NetLeaderboardEntry> entries = get_entries.Value();
                for (int i = 0; i < entries.Count; ++i)
                {
                    // Each entry is given i, its place in the server's order starting at 0, and
                    // its lap time formatted by FormatLapTime.
                    rows.Add(new MachMultiplayerGlobalLeaderboardRowDataElement(entries[i].name, FormatLapTime(entries[i].lapTime), i));
                }
            }
            m_screen.DoImmediateAction("SetLeaderboard", rows);
            // An empty string clears the status once times are shown.
            m_screen.DoImmediateAction("SetStatus", rows.Count > 0 ? string.Empty : "No times set yet.");
        }
    }
}
