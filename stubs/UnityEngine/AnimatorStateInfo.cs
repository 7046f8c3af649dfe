// Stand-in for the Unity engine: AnimatorStateInfo, where an Animator's layer stands.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly int m_hash;
        readonly float m_normalized_time;

        internal AnimatorStateInfo(int hash, float normalized_time)
        {
            m_hash = hash;
            m_normalized_time = normalized_time;
        }

        public int shortNameHash { get { return m_hash; } }

        public int fullPathHash { get { return m_hash; } }

        public float normalizedTime { get { return m_normalized_time; } }

        /// <summary>States have no clips here.</summary>
        public float length { get { return 0f; } }

        public bool IsName(string name) { return Animator.StringToHash(name) == m_hash; }
    }
}
