using DORNEMEX.Game;

namespace DORNEMEX.UI
{
    /// <summary>
    /// A runner's hold on one race: UIRaceEntryPoint.DoRace puts the race's results handler here
    /// before the race, and the race day fills it in. After DoRace, results holds the finish
    /// order and the player's result, or the player's result with no place when no race was run.
    /// </summary>
    public class SimpleUIRaceEntryHandler
    {
        public RaceResultsHandler results;
    }
}
