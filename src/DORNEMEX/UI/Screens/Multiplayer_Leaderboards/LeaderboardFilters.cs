using System.Collections.Generic;

using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.Screens.Multiplayer_Leaderboards
{
    /// <summary>
    /// The leaderboard choices: the values of each row, the value each row has, and the row to
    /// select.
    /// </summary>
    public struct LeaderboardFilters
    {
        public List<MachVListBasicControlNode> series;
        public string selectedSeries;
        public List<MachVListBasicControlNode> tracks;
        public string selectedTrack;
        public List<MachVListBasicControlNode> drivingAids;
        public string selectedDrivingAids;
        public string selectedRow;
    }
}
