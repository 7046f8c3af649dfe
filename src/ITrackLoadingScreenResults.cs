/*
 * Outputs for the loading screen: a screenshot, the current event and the league info.
 */
using UnityEngine;

public interface ITrackLoadingScreenResults {
   Sprite screenshot { get; }
   IEventInfo cur_event { get; }
   ILeagueInfo league { get; }
}
