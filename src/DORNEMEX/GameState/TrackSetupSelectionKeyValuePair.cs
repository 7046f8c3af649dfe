/*
 * Serializable pairing of a TrackKey with an integer track setup selection value.
 */
using System;

namespace DORNEMEX.GameState
{
    [Serializable]
    internal class TrackSetupSelectionKeyValuePair
    {
        public TrackKey key;
        public int value;

        public TrackSetupSelectionKeyValuePair(TrackKey key, int value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
