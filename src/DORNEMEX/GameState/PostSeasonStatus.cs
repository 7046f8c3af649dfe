/*
 * Post-season status for one league: state, planned flag and car number.
 */
namespace DORNEMEX.GameState
{
    public class PostSeasonStatus
    {
        public LeagueType league;
        public PostSeasonState state;
        public bool isPlanned;
        public string carNum;
    }
}
