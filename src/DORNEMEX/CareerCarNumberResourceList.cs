using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Editor asset collecting the car numbers the player can pick.
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Career Car Number List.asset", menuName = "DORNEMEX/Career/Career Car Number List")]
    public class CareerCarNumberResourceList : IdResourceList<CareerCarNumberInfo, ICareerCarNumberInfo, CareerCarNumberId>
    {
    }
}
