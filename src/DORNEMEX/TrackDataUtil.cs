/*
 * Static helpers for track types and banking. They test and strip the dirt flag bits, map type and
 * banking values to display text, and pick a league-specific type name before falling back to the
 * generic one.
 */
using DORNEMEX.GameState;
using System.Collections.Generic;

namespace DORNEMEX
{
    public static class TrackDataUtil
    {
        public static bool IsTrackTypeDirt( TrackData.TrackType tt )
        {
            // The result is true when every bit of DIRT_SHORT is set in tt, whatever other bits
            // are present.
            return (tt & TrackData.TrackType.DIRT_SHORT) == TrackData.TrackType.DIRT_SHORT;
        }

        public static TrackData.TrackType GetTrackTypeIgnoringDirtBit( TrackData.TrackType tt )
        {
            // Clears the DIRT_SHORT bits and keeps all other bits unchanged.
            return tt & ~TrackData.TrackType.DIRT_SHORT;
        }

        public static string GetTrackTypeName( TrackData.TrackType type )
        {
            // Matches whole values only. A value that combines flags and has no case of its own
            // reaches the empty-string return.
            switch (type)
            {
                case TrackData.TrackType.SHORT:
                return "Short Track";

                case TrackData.TrackType.SPEEDWAY:
                return "Speedway";

                case TrackData.TrackType.SUPERSPEEDWAY:
                return "Super Speedway";
                
                case TrackData.TrackType.ROAD:
                return "Road Course";

                // The dirt types reuse the same display text as their paved counterparts.
                case TrackData.TrackType.DIRT_SHORT:
                return "Short Track";

                case TrackData.TrackType.DIRT_LONG:
                return "Long Track";

                case TrackData.TrackType.DIRT_ROAD:
                return "Road Course";
            }

            // Unlisted values give an empty string, not an exception.
            return string.Empty;
        }


        public static string GetTrackBankingTypeName( TrackData.TrackBankingType type )
        {
            switch (type)
            {
                case TrackData.TrackBankingType.LOW:
                return "Low";

                case TrackData.TrackBankingType.MID:
                return "Mid";

                case TrackData.TrackBankingType.HIGH:
                return "High";

                case TrackData.TrackBankingType.MULTIPLE:
                return "Multiple";
            }
            
            // Unlisted banking values also give an empty string.
            return string.Empty;
        }


        /// <summary>
        /// Scans the track's overrides in order and returns the first name whose league matches.
        /// With a null list or no match, it falls back to GetTrackTypeName of the track's own type.
        /// </summary>
        public static string GetTrackTypeNameForTrackAndLeague( ITrackInfo ti, LeagueType league )
        {
            IList<TrackTypeNameLeagueOverride> overrides = ti.trackTypeNameLeagueOverrides;
            if (overrides != null)
            {
                for (int i = 0; i < overrides.Count; ++i)
                {
                    TrackTypeNameLeagueOverride o = overrides[i];
                    if (o.league == league)
                    {
                        return o.name;
                    }
                }
            }

            return GetTrackTypeName( ti.trackType );
        }
    }
}
