/*
 * Serializable key for track data that identifies a track within a league for one player index.
 * The hash and equality both use all three fields, so equal keys always hash the same.
 */
using System;

namespace DORNEMEX.GameState
{
    [Serializable]
    internal class TrackKey
    {
        public TrackId    track_id;
        public LeagueType league;
        public int        player_idx;

        public TrackKey(LeagueType league, TrackId track_id, int player_idx)
        {
            this.league = league;
            this.track_id = track_id;
            this.player_idx = player_idx;
        }

        public override int GetHashCode()
        {
            // Mixes the fields with factor 23. Example: player 1 and league value 2 give
            // (1*23+2)*23 = 575, and then the track id hash is added.
            int result = player_idx;
            result *= 23;
            result += (int)league;
            result *= 23;
            result += track_id.GetHashCode();
            return result;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a TrackKey, including null, compares unequal.
            var other = obj as TrackKey;

            if (other == null)
            {
                return false;
            }

            return this.track_id == other.track_id &&
                   this.league == other.league &&
                   this.player_idx == other.player_idx;
        }
    }
}
