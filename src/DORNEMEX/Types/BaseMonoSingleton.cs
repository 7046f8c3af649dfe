using UnityEngine;

namespace DORNEMEX.Types
{
    /// <summary>
    /// A component that is the one instance of its class: it registers itself in Awake and lets go
    /// in OnDestroy. Instance is typed as TIface.
    /// </summary>
    public abstract class BaseMonoSingleton<TImpl, TIface> : MonoBehaviour
        where TImpl : BaseMonoSingleton<TImpl, TIface>, TIface
        where TIface : class
    {
        protected static TImpl s_instance;

        public static bool isInstantiated
        {
            get { return s_instance != null; }
        }

        public static TIface Instance
        {
            get { return s_instance; }
        }

        protected virtual void Awake()
        {
            s_instance = (TImpl)this;
        }

        protected virtual void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
