using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Editor asset holding every conditional message inline, in id order.
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Tweet List.asset", menuName = "DORNEMEX/Career/Tweet List")]
    public class TweetResourceList : ResourceList<TweetInfo, ITweetInfo>
    {
    }
}
