namespace DORNEMEX.Types
{
    /// <summary>
    /// Made on first use, like every plain singleton here; the name says the class expects it.
    /// </summary>
    public class LazySingleton<T> : BaseSingleton<T> where T : class
    {
    }
}
