using System.Collections.Generic;
using DORNEMEX.GameState;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Screens.Common_MachTrackSelection
{
    /// <summary>
    /// One track of the track selection with its events, in the master event list's order, and
    /// the event chosen there. Only unlocked events can be chosen; the choice is kept in the game
    /// state's selected-event memory, by the event's index at the track.
    /// </summary>
    public class TrackSelectionInfo
    {
        public readonly ITrackInfo trackInfo;
        public readonly List<EventId> eventIds = new List<EventId>();

        private int m_event_idx;

        public TrackSelectionInfo(ITrackInfo track_info)
        {
            trackInfo = track_info;
        }

        /// <summary>
        /// One entry per track that has an event, in the order the tracks first appear, each
        /// starting on its remembered event.
        /// </summary>
        public static List<TrackSelectionInfo> ConstructTrackList(IEventList event_list)
        {
            List<TrackSelectionInfo> track_list = new List<TrackSelectionInfo>();
            for (int i = 0; i < event_list.Count; ++i)
            {
                IEventInfo event_info = event_list[i];
                TrackSelectionInfo info = track_list.Find(t => t.trackInfo.id == event_info.track.id);
                if (info == null)
                {
                    info = new TrackSelectionInfo(event_info.track);
                    track_list.Add(info);
                }
                info.eventIds.Add(event_info.id);
            }

            for (int i = 0; i < track_list.Count; ++i)
            {
                track_list[i].restore_event();
            }

            return track_list;
        }

        private bool is_accessible(int idx)
        {
            return EventUtil.IsEventUnlocked(eventIds[idx]);
        }

        /// <summary>
        /// The remembered event, or the first unlocked one when the remembered one is not there or
        /// is locked (the first event when all are locked).
        /// </summary>
        private void restore_event()
        {
            int idx = GSProxy.GetSelectedEventIndexAtTrack(trackInfo.id);
            if (idx >= 0 && idx < eventIds.Count && is_accessible(idx))
            {
                m_event_idx = idx;
                return;
            }

            m_event_idx = 0;
            for (int i = 0; i < eventIds.Count; ++i)
            {
                if (is_accessible(i))
                {
                    m_event_idx = i;
                    break;
                }
            }
        }

        private void remember_event()
        {
            GSProxy.SetSelectedEventIndexAtTrack(trackInfo.id, m_event_idx);
        }

        public EventId GetEvent()
        {
            return eventIds[m_event_idx];
        }

        /// <summary>
        /// Chooses the event; an event not at this track changes nothing.
        /// </summary>
        public void SetEvent(EventId event_id)
        {
            int idx = eventIds.IndexOf(event_id);
            if (idx >= 0)
            {
                m_event_idx = idx;
                remember_event();
            }
        }

        /// <summary>
        /// Moves on to the next unlocked event, round to the first after the last.
        /// </summary>
        public void IncrementIndex()
        {
            for (int step = 1; step < eventIds.Count; ++step)
            {
                int idx = (m_event_idx + step) % eventIds.Count;
                if (is_accessible(idx))
                {
                    m_event_idx = idx;
                    remember_event();
                    return;
                }
            }
        }

        public int GetAccessibleEventCount()
        {
            int count = 0;
            for (int i = 0; i < eventIds.Count; ++i)
            {
                if (is_accessible(i))
                {
                    count++;
                }
            }
            return count;
        }
    }
}
