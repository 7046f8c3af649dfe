/*
 * A plain snapshot of championship progress: current event, event count, place, and whether the
 * season is finished.
 */
namespace DORNEMEX
{
    public struct ChampionshipPeekStats
    {
	    public int currentEvent;
	    public int eventCount;
	    public int currentPlace;
	    public bool isSeasonFinished;
	    public ISeasonInfo seasonInfo;
    }
}
