/*
 * Plain data holders for a career's status (leagues reached, car and part counts, garage) and its
 * summary (season count and next track).
 */
namespace DORNEMEX.GameState
{
    public class CareerStatusPacket
    {
        public LeagueType currentLeague;
        public LeagueType highestLeague;
        public int numCars;
        public int numCarParts;
        public bool hasGarage;
    }

    public class CareerSummary
    {
        public int seasonCount;
        public string nextTrack;

        public CareerSummary()
        {
            // Until the next track is assigned, "--" is what shows instead of a null name.
            nextTrack = "--";
        }
    }
}
