using System;

namespace DORNEMEX.Types
{
    /// <summary>
    /// One instance of a plain class, made on first use. Destroy drops it; the next use makes a new
    /// one.
    /// </summary>
    public abstract class BaseSingleton<T> where T : class
    {
        protected static T s_instance;

        public static bool isInstantiated
        {
            get { return s_instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return s_instance;
            }
        }

        /// <summary>
        /// True once the instance exists and says it is ready (a singleton with its own start-up
        /// overrides IsReadyToBeUsed).
        /// </summary>
        public static bool IsReady()
        {
            BaseSingleton<T> s = s_instance as BaseSingleton<T>;
            return s != null && s.IsReadyToBeUsed();
        }

        public void Destroy()
        {
            DestroyImpl();
            if (ReferenceEquals(s_instance, this))
            {
                s_instance = null;
            }
        }

        protected virtual void DestroyImpl()
        {
        }

        protected virtual bool IsReadyToBeUsed()
        {
            return true;
        }
    }
}
