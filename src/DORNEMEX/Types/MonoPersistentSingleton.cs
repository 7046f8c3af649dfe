namespace DORNEMEX.Types
{
    /// <summary>
    /// A component singleton that outlives scene changes.
    /// </summary>
    public class MonoPersistentSingleton<T> : MonoSingleton<T> where T : MonoSingleton<T>
    {
        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }
    }
}
