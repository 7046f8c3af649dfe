// Stand-in for the Unity engine: UnityEngine.Playables.PlayableAsset, an asset a director plays.
namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration { get { return 0.0; } }
    }
}
