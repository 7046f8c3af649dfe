using System.Collections;
using UnityEngine;

namespace DORNEMEX.Utility.Coroutines
{
    /// <summary>
    /// Runs coroutines for code that is not a component, on one object that lives for the whole
    /// run.
    /// </summary>
    public static class DORNEMEXCoroutine
    {
        private class Runner : MonoBehaviour
        {
        }

        private static Runner s_runner;

        private static Runner get_runner()
        {
            if (s_runner == null)
            {
                GameObject go = new GameObject("DORNEMEXCoroutine");
                Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<Runner>();
            }
            return s_runner;
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return get_runner().StartCoroutine(routine);
        }
    }
}
