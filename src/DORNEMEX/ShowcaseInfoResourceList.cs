using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Editor asset collecting a league's showcases.
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Showcase Info List.asset", menuName = "DORNEMEX/Career/Showcase Info List")]
    public class ShowcaseInfoResourceList : IdResourceList<ShowcaseInfo, IShowcaseInfo, ShowcaseId>
    {
    }
}
