/*
 * Plain singleton made on first use, adding nothing to its base.
 */
namespace DORNEMEX.Types
{
    public class Singleton<T> : BaseSingleton<T> where T : class
    {
    }
}
