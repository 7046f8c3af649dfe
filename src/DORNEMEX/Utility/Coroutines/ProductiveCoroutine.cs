using System.Collections;

namespace DORNEMEX.Utility.Coroutines
{
    /// <summary>
    /// Wraps a coroutine that yields its result: each yielded T is kept as the value (the last one
    /// wins) and handed on as a plain frame wait; everything else it yields passes through, so the
    /// engine still waits on it.
    /// </summary>
    public class ProductiveCoroutine<T> : IEnumerator
    {
        private readonly IEnumerator m_routine;
        private object m_current;
        private bool m_has_value;
        private T m_value;

        public ProductiveCoroutine(IEnumerator routine)
        {
            m_routine = routine;
        }

        public bool HasValue()
        {
            return m_has_value;
        }

        public T Value()
        {
            return m_value;
        }

        object IEnumerator.Current
        {
            get { return m_current; }
        }

        bool IEnumerator.MoveNext()
        {
            if (!m_routine.MoveNext())
            {
                m_current = null;
                return false;
            }
            m_current = m_routine.Current;
            if (m_current is T)
            {
                m_value = (T)m_current;
                m_has_value = true;
                m_current = null;
            }
            return true;
        }

        void IEnumerator.Reset()
        {
            m_routine.Reset();
        }
    }
}
