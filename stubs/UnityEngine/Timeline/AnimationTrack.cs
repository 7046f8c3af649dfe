// Stand-in for the Unity engine: UnityEngine.Timeline.AnimationTrack, drives an Animator.
namespace UnityEngine.Timeline
{
    public class AnimationTrack : TrackAsset
    {
    }
}
