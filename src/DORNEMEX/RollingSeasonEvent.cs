/*
 * Immutable record of one season result holding the track, the finishing place and the points
 * earned, set once by the constructor.
 */
using UnityEngine;
using DORNEMEX;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX {
    public class RollingSeasonEvent {
        public RollingSeasonEvent(TrackId track_id, int place, int points) {
			TrackId = track_id;
            Place = place;
            Points = points;
        }

		public TrackId TrackId { get; private set; }
        public int Place { get; private set; }
        public int Points { get; private set; }
    }
}
