using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.Utility.Coroutines
{
    /// <summary>
    /// Drives a coroutine by hand, one step per Update: a yielded IEnumerator runs nested until it
    /// ends, a yielded AsyncOperation is waited on. Update returns false once it has ended.
    /// </summary>
    public class NestedCoroutineIterator
    {
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private AsyncOperation m_waiting_on;

        public NestedCoroutineIterator(IEnumerator routine)
        {
            m_stack.Push(routine);
        }

        public bool Update()
        {
            if (m_waiting_on != null && !m_waiting_on.isDone)
            {
                return true;
            }
            m_waiting_on = null;
            while (m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                if (!top.MoveNext())
                {
                    m_stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_waiting_on = top.Current as AsyncOperation;
                return true;
            }
            return false;
        }
    }
}
