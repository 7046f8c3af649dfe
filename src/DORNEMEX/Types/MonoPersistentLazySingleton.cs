namespace DORNEMEX.Types
{
    /// <summary>
    /// A lazily made component singleton that outlives scene changes.
    /// </summary>
    public class MonoPersistentLazySingleton<T> : MonoLazySingleton<T> where T : MonoSingleton<T>
    {
        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }
    }
}
