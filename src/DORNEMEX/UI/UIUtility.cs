using System.Collections;
using DORNEMEX.Types;

namespace DORNEMEX.UI
{
    /// <summary>
    /// Game-state steps the front end takes between screens.
    /// </summary>
    public static class UIUtility
    {
        /// <summary>
        /// Makes the league current, with its data and the game state's league-dependent parts;
        /// the next screen reads that league's events, drivers and seasons.
        /// </summary>
        public static IEnumerator UI_SetCurrentLeague(LeagueType league)
        {
            yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.SetCurrentLeague(league);
        }
    }
}
