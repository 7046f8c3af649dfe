/*
 * Shows whether a sponsor's position, fan count and alignment requirements are met and whether it
 * is available. It also holds the next showcase and race-count targets, in this series and in a
 * lower one.
 */
namespace DORNEMEX.GameState
{
    public class SponsorStatusDisplay
    {
        public SponsorDisplay sponsor;
        public bool metPositionReq;
        public bool metFanCountReq;
        public bool metAlignmentRequirement;
        public bool sponsorAvailable;
        public bool stillPossible;   // Still possible to reach the required fan count
        public int nextCurrentShowcaseIdx;
        public int nextRaceCount;
        public bool lowerStillPossible;
        public int lowerSeriesShowcaseIdx;
        public int lowerSeriesRaceCount;    
    }
}
