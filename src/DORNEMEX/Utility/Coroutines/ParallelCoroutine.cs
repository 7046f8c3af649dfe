using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.Utility.Coroutines
{
    /// <summary>
    /// Runs several coroutines side by side; the returned coroutine ends when all of them have.
    /// Null entries are skipped.
    /// </summary>
    public static class ParallelCoroutine
    {
        public static IEnumerator StartCoroutine(List<IEnumerator> routines)
        {
            List<Coroutine> running = new List<Coroutine>();
            foreach (IEnumerator r in routines)
            {
                if (r != null)
                {
                    running.Add(DORNEMEXCoroutine.StartCoroutine(r));
                }
            }
            foreach (Coroutine c in running)
            {
                yield return c;
            }
        }
    }
}
