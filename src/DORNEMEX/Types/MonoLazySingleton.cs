using UnityEngine;

namespace DORNEMEX.Types
{
    /// <summary>
    /// A component singleton made on its own object the first time it is asked for.
    /// </summary>
    public class MonoLazySingleton<T> : MonoSingleton<T> where T : MonoSingleton<T>
    {
        public static new T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return s_instance;
            }
        }
    }
}
