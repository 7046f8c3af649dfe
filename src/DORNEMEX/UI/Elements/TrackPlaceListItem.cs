using UnityEngine;
using TMPro;
using DORNEMEX;

namespace DORNEMEX.UI.Elements {
    /// <summary>
    /// Holds the place and track text fields of one list entry.
    /// </summary>
    public class TrackPlaceListItem : MonoBehaviour {
        public TextMeshProUGUI place_text;
        public TextMeshProUGUI track_text;
    }
}
