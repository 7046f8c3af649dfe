namespace DORNEMEX.AudioSystem
{
    using DORNEMEX.AudioSystem.SerializableTypes;
    using UnityEngine;

    /// <summary>
    /// Tire sounds: each array holds one entry per SurfaceSound, in the enum's order.
    /// </summary>
    [CreateAssetMenu(menuName = "Audio/Surface Sound Set")]
    public class SurfaceSoundSet : ScriptableObject
    {
        public FMOD_EventWrapper[] Player;
        public FMOD_EventWrapper[] AI;
    }
}
