/*
 * Maps a track and a time of day to a sprite, using a list set in the Inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.EventData;

namespace DORNEMEX.UI.Screens.Common_MachTrackSelection {
    public class TrackSelectionPictures : MonoBehaviour {
        [Serializable]
        public class TrackImages {
            public Sprite track_image;
            public TrackIdAsset track_id;
            public TrackImageTimeOfDay m_tod = TrackImageTimeOfDay.BOTH;
        }

        [SerializeField]
        private List<TrackImages> m_track_images;

        /// <summary>
        /// Returns the first entry in list order whose track id matches and whose tag is BOTH or
        /// equals the requested DAY or NIGHT, so an earlier BOTH entry shadows any later day or
        /// night entry for that track.
        /// </summary>
        public Sprite GetTrackImage(TrackId track_id, TimeOfDay tod) {
            for (int i = 0; i < m_track_images.Count; i++) {
                if (m_track_images[i].track_id.id == track_id) {

                    TrackImageTimeOfDay tod_in_file = m_track_images[i].m_tod;

                    if(tod_in_file == TrackImageTimeOfDay.BOTH
                        || ( tod_in_file == TrackImageTimeOfDay.DAY && tod == TimeOfDay.DAY)
                        || (tod_in_file == TrackImageTimeOfDay.NIGHT && tod == TimeOfDay.NIGHT) ) {
                        return m_track_images[i].track_image;
                    }
                }
            }

            // No match, including an empty list, gives null, so callers must handle a missing
            // picture.
            return null;
        }

    }
}
