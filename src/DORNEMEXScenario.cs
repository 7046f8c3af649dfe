using System;
using UnityEngine;
using DORNEMEX;

/// <summary>
/// One challenge: a race of the scenario's league at one event, with its own lap count and field
/// size, passed by finishing at or above a given place. It sits on a scenario object of a pack, or
/// beside the race scene's provider manager when a scene tests it.
/// </summary>
public class DORNEMEXScenario : MonoBehaviour
{
    [Serializable]
    public class DisplayInfo
    {
        public string friendlyName;

        /// <summary>
        /// "Player_1" in the text stands for the player's name.
        /// </summary>
        public string introductoryMessage;
    }

    public DisplayInfo m_display;

    /// <summary>
    /// The driver who sets the challenge.
    /// </summary>
    public PersonaId m_challengingDriver;

    [SerializeField] private LeagueType m_league;
    [SerializeField] private EventIdAsset m_event_id_asset;
    [SerializeField] private int m_lap_count;

    /// <summary>
    /// Cars in the race, the player's included.
    /// </summary>
    [SerializeField] private int m_car_count;

    /// <summary>
    /// The place to reach or beat, counted from 1 for the winner: 1, 5 or 10 for the challenges
    /// the spotter knows.
    /// </summary>
    [SerializeField] private int m_winning_finish_position_threshold = 1;

    public LeagueType GetLeague()
    {
        return m_league;
    }

    public EventId GetEventId()
    {
        return m_event_id_asset.id;
    }

    public int GetLapCount()
    {
        return m_lap_count;
    }

    public int GetCarCount()
    {
        return m_car_count;
    }

    public int GetWinningFinishPositionThreshold()
    {
        return m_winning_finish_position_threshold;
    }

    /// <summary>
    /// Set by CheckResult once the race's result passes the challenge; cleared as a race begins.
    /// </summary>
    private bool m_is_complete;

    /// <summary>
    /// Forgets a pass from an earlier race, as the race begins.
    /// </summary>
    public void FlushCompleteScenario()
    {
        m_is_complete = false;
    }

    /// <summary>
    /// Called when the race is over, after the race results handler has the player's result:
    /// true when the player finished at or above the threshold (place 0 is the winner, so a
    /// threshold of 5 passes places 0 to 4).
    /// </summary>
    public bool CheckResult()
    {
        int place = DORNEMEXOptionsHub.GetGlobal().GetRaceResultsHandler().GetPlayerResult().RecentFinishPlace;
        m_is_complete = place >= 0 && place < m_winning_finish_position_threshold;
        return m_is_complete;
    }
}
