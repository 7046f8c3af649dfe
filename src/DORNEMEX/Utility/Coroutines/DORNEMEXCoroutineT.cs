using System.Collections;
using UnityEngine;

namespace DORNEMEX.Utility.Coroutines
{
    /// <summary>
    /// A named coroutine started on the shared runner; T is the kind of value it produces
    /// (DORNEMEXCoroutineNoReturnVal when none). Yield theCoroutine to wait for it.
    /// </summary>
    public class DORNEMEXCoroutine<T>
    {
        private readonly string m_name;
        private readonly Coroutine m_coroutine;

        private DORNEMEXCoroutine(string name, IEnumerator routine)
        {
            m_name = name;
            m_coroutine = DORNEMEXCoroutine.StartCoroutine(routine);
        }

        public static DORNEMEXCoroutine<T> Start(string name, IEnumerator routine)
        {
            return new DORNEMEXCoroutine<T>(name, routine);
        }

        public Coroutine theCoroutine
        {
            get { return m_coroutine; }
        }

        public override string ToString()
        {
            return m_name;
        }
    }
}
