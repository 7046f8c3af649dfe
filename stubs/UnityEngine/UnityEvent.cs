// Stand-in for the Unity engine: UnityEvent, a list of callbacks invoked in the order added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_calls.Add(call); }

        public void RemoveListener(UnityAction call) { m_calls.Remove(call); }

        public void RemoveAllListeners() { m_calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }
}
