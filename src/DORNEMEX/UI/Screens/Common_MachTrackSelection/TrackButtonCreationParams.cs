using System.Collections.Generic;

namespace DORNEMEX.UI.Screens.Common_MachTrackSelection
{
    /// <summary>
    /// The tracks the track selection lists, and the one to select first.
    /// </summary>
    public struct TrackButtonCreationParams
    {
        public List<TrackSelectionInfo> tlist;
        public TrackId selectedTrack;

        public TrackButtonCreationParams(List<TrackSelectionInfo> track_list, TrackId selected_track)
        {
            tlist = track_list;
            selectedTrack = selected_track;
        }
    }
}
