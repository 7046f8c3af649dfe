using UnityEngine;

namespace DORNEMEX.VictorySequenceManager
{
    /// <summary>
    /// The objects of the race's before and after sequences: the pre-race objects (drivers by
    /// their cars, crew) sit under one root, made when first asked for.
    /// </summary>
    public static class VictorySequenceManager
    {
        public const string PRERACE_ROOT_NAME = "PreraceObjects";

        private static GameObject s_prerace;

        public static GameObject GetPreraceObjects()
        {
            if (s_prerace == null)
            {
                s_prerace = GameObject.Find(PRERACE_ROOT_NAME);
                if (s_prerace == null)
                {
                    s_prerace = new GameObject(PRERACE_ROOT_NAME);
                }
            }
            return s_prerace;
        }
    }
}
