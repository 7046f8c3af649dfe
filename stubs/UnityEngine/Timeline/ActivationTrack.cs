// Stand-in for the Unity engine: UnityEngine.Timeline.ActivationTrack, turns a GameObject on and off.
namespace UnityEngine.Timeline
{
    public class ActivationTrack : TrackAsset
    {
    }
}
