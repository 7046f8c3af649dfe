using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Keeps the picked event index per track for this run; a track never picked gives 0, the
    /// first event.
    /// </summary>
    public class SelectedEventMemory : ISelectedEventMemory
    {
        private Dictionary<TrackId, int> m_selected = new Dictionary<TrackId, int>();

        public int GetSelectedEventIdx(TrackId track_id)
        {
            int idx;
            if (m_selected.TryGetValue(track_id, out idx))
            {
                return idx;
            }

            return 0;
        }

        public void SetSelectedEventIdx(TrackId track_id, int event_idx)
        {
            m_selected[track_id] = event_idx;
        }
    }
}
