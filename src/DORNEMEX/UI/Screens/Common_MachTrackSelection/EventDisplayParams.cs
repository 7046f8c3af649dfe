namespace DORNEMEX.UI.Screens.Common_MachTrackSelection
{
    /// <summary>
    /// The event shown for the selected track, with the player's record there. A null eventInfo
    /// (the default) hides the event panel.
    /// </summary>
    public struct EventDisplayParams
    {
        public IEventInfo eventInfo;

        /// <summary>
        /// True when the track has more than one event the player can choose.
        /// </summary>
        public bool hasMultipleEvents;
        public int trackRating;
        public int raceCount;
        public int winCount;

        /// <summary>
        /// True when the display changes to show a newly chosen event.
        /// </summary>
        public bool animateNewEvent;

        public EventDisplayParams(IEventInfo event_info, bool has_multiple_events, int track_rating, int race_count, int win_count, bool animate_new_event)
        {
            eventInfo = event_info;
            hasMultipleEvents = has_multiple_events;
            trackRating = track_rating;
            raceCount = race_count;
            winCount = win_count;
            animateNewEvent = animate_new_event;
        }
    }
}
