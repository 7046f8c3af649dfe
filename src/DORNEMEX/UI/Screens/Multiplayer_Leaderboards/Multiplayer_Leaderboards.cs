/*
 * Shows the leaderboard tab's three filter rows and the lap list, and answers the handler's
 * messages. mach_init binds each message name to a method here or to the filter list controller,
 * so the handler talks to this screen only by name. It pushes filter rows, leaderboard rows and
 * status text in, moves the selection, and reads the chosen series, track and aids back out as
 * typed payloads. The payload type asked for in each Get request must match the type the handler
 * stored in that row's choices.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_Leaderboards
{
    /// <summary>
    /// The leaderboards tab: the choice of series, track and driving aids, and the fastest laps
    /// set online under that choice.
    /// </summary>
    public class Multiplayer_Leaderboards : AMachScreen
    {
        /// <summary>
        /// The row ids are also the keys the Get requests look up, so a row built under one id must
        /// be read back under the same id.
        /// </summary>
        public const string SERIES_ID = "Series";
        public const string TRACK_ID = "Track";
        public const string AIDS_ID = "Driving Aids";

        [SerializeField]
        private MachBasicVerticalListController m_filters;
        [SerializeField]
        private MachGlobalLeaderboardVerticalMenuController m_leaderboard;
        [SerializeField]
        private TextMeshProUGUI m_status_text;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<LeaderboardFilters>("SetFilters", set_filters);
            m_msg_handler_registry.RegisterImmediateAction<List<MachMultiplayerGlobalLeaderboardRowDataElement>>("SetLeaderboard", set_leaderboard);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetStatus", set_status);
            // Up and down are immediate; left and right are registered as actions, so the handler
            // can wait for them to finish before it reads the new values.
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_filters.SelectUp);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_filters.SelectDown);
            m_msg_handler_registry.RegisterAction("SelectLeft", m_filters.SelectLeft);
            m_msg_handler_registry.RegisterAction("SelectRight", m_filters.SelectRight);
            m_msg_handler_registry.RegisterRequest<LeagueType>("GetSeries", get_series);
            m_msg_handler_registry.RegisterRequest<TrackId>("GetTrack", get_track);
            m_msg_handler_registry.RegisterRequest<LeaderboardHelper.DrivingAidsMode>("GetDrivingAids", get_driving_aids);
        }

        /// <summary>
        /// The rows are made again for the series' tracks; the selected row stays.
        /// </summary>
        private void set_filters(LeaderboardFilters filters)
        {
            // The rows are built in a fixed order: series, track, driving aids. Each one carries
            // its own list of choices and the choice to show.
            List<MachVListSubDataElement> rows = new List<MachVListSubDataElement>();
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(SERIES_ID, filters.series, filters.selectedSeries));
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(TRACK_ID, filters.tracks, filters.selectedTrack));
            rows.Add(MachDataElementUtil.MakeVListSubDataElement(AIDS_ID, filters.drivingAids, filters.selectedDrivingAids));
            m_filters.Initialize(rows, filters.selectedRow, m_anim_system);
        }

        private void set_leaderboard(List<MachMultiplayerGlobalLeaderboardRowDataElement> rows)
        {
            // The first entry is selected when there is one; an empty list gets a null selection.
            m_leaderboard.Initialize(rows, rows.Count > 0 ? rows[0].GetId() : null, m_anim_system);
        }

        private void set_status(string text)
        {
            m_status_text.text = text;
        }

        private LeagueType get_series()
        {
            return m_filters.GetPayloadById<LeagueType>(SERIES_ID);
        }

        private TrackId get_track()
        {
            return m_filters.GetPayloadById<TrackId>(TRACK_ID);
        }

        private LeaderboardHelper.DrivingAidsMode get_driving_aids()
        {
            return m_filters.GetPayloadById<LeaderboardHelper.DrivingAidsMode>(AIDS_ID);
        }
    }
}
