// Stand-in for the Unity engine: Animator. No animation content is loaded, so every state a script
// names is taken as present and of zero length: a played state stands at its start in the frame it
// is played and at its end (normalized time 1) from the next frame, or at once on Update. Parameters
// are kept.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        int m_state_hash;
        float m_normalized_time;
        int m_play_frame = -1;
        readonly Dictionary<int, object> m_values = new Dictionary<int, object>();

        public float speed { get; set; } = 1f;

        public float playbackTime { get; set; }

        /// <summary>No controller content: the controller declares no parameters.</summary>
        public AnimatorControllerParameter[] parameters { get { return new AnimatorControllerParameter[0]; } }

        public int parameterCount { get { return parameters.Length; } }

        /// <summary>The CRC-32 of the name, as the engine hashes state and parameter names.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }

        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_state_hash = stateNameHash;
            m_normalized_time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            m_play_frame = Time.frameCount;
        }

        /// <summary>Steps the animator by hand; a zero-length state reaches its end on any step.</summary>
        public void Update(float deltaTime)
        {
            if (m_play_frame >= 0 && speed > 0f)
            {
                m_normalized_time = Mathf.Max(1f, m_normalized_time);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float t = m_normalized_time;
            if (m_play_frame >= 0 && Time.frameCount > m_play_frame && speed > 0f)
            {
                t = Mathf.Max(1f, t);
            }
            return new AnimatorStateInfo(m_state_hash, t);
        }

        public bool HasState(int layerIndex, int stateID) { return true; }

        /// <summary>No controller content: no transition is ever in flight.</summary>
        public bool IsInTransition(int layerIndex) { return false; }

        /// <summary>Back to no state, parameters cleared.</summary>
        public void Rebind()
        {
            m_state_hash = 0;
            m_normalized_time = 0f;
            m_play_frame = -1;
            m_values.Clear();
        }

        public void StopPlayback() { }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        public void SetTrigger(int id) { m_values[id] = true; }

        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }

        public void ResetTrigger(int id) { m_values.Remove(id); }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }

        public void SetFloat(int id, float value) { m_values[id] = value; }
    }
}
