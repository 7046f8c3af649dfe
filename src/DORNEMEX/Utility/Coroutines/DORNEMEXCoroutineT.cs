using System.Collections;
using UnityEngine;

namespace DORNEMEX.Utility.Coroutines
{
    /// <summary>
    /// A named coroutine started on the shared runner; T is the kind of value it produces
    /// (DORNEMEXCoroutineNoReturnVal when none), read from returnValue. Yield theCoroutine to wait
    /// for it.
    /// </summary>
    public class DORNEMEXCoroutine<T>
    {
        private readonly string m_name;
        private readonly ProductiveCoroutine<T> m_routine;
        private readonly Coroutine m_coroutine;

        private DORNEMEXCoroutine(string name, IEnumerator routine)
        {
            m_name = name;
            m_routine = new ProductiveCoroutine<T>(routine);
            m_coroutine = DORNEMEXCoroutine.StartCoroutine(m_routine);
        }

        public static DORNEMEXCoroutine<T> Start(string name, IEnumerator routine)
        {
            return new DORNEMEXCoroutine<T>(name, routine);
        }

        public Coroutine theCoroutine
        {
            get { return m_coroutine; }
        }

        /// <summary>
        /// The last T the routine yielded, once it has finished; default(T) if it yielded none.
        /// </summary>
        public T returnValue
        {
            get { return m_routine.Value(); }
        }

        public override string ToString()
        {
            return m_name;
        }
    }
}
