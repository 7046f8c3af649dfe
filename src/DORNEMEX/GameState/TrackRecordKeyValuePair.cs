/*
 * Serializable pairing of a TrackKey with its TrackRecord, held together as one entry.
 */
using System;

namespace DORNEMEX.GameState
{
    [Serializable]
    internal class TrackRecordKeyValuePair
    {
        public TrackKey    key;
        public TrackRecord value;

        public TrackRecordKeyValuePair(TrackKey key, TrackRecord value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
