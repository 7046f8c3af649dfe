using UnityEngine;

namespace DORNEMEX
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Keeps the object alive through scene loads and unloads.
        /// </summary>
        public static void MakePersistent(this GameObject go)
        {
            Object.DontDestroyOnLoad(go);
        }
    }
}
