using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Editor asset collecting seasons.
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Season List.asset", menuName = "DORNEMEX/Seasons/Season List")]
    public class SeasonResourceList : IdResourceList<SeasonInfo, ISeasonInfo, SeasonId>
    {
    }
}
