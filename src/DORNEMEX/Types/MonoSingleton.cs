/*
 * Component singleton whose instance is typed as its own class.
 */
namespace DORNEMEX.Types
{
    public class MonoSingleton<T> : BaseMonoSingleton<T, T> where T : MonoSingleton<T>
    {
    }
}
