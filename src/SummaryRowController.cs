using UnityEngine;

/// <summary>
/// A row of the race overlay's car summaries.
/// </summary>
public class SummaryRowController : MonoBehaviour
{
    /// <summary>
    /// How many laps a car is down: 1 gives "-1 Lap", 3 gives "-3 Laps", none gives an empty text.
    /// </summary>
    public static string MakeLapsDownString(int laps_down)
    {
        if (laps_down <= 0)
        {
            return string.Empty;
        }
        return "-" + laps_down + (laps_down == 1 ? " Lap" : " Laps");
    }
}
