// Stand-in for the Unity engine: UnityEngine.ParticleSystem. No particles are simulated; a system
// counts what it is asked to emit.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startSize { get; set; }
            public float startLifetime { get; set; }
            public Color32 startColor { get; set; }
            public float rotation { get; set; }
        }

        /// <summary>Particles emitted since the last Clear.</summary>
        public int particleCount { get; private set; }

        public bool isPlaying { get; private set; }

        public void Emit(int count) { particleCount += count; }

        public void Emit(EmitParams emitParams, int count) { particleCount += count; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void Clear() { particleCount = 0; }
    }
}
