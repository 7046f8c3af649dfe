// Stand-in for the Steam API (Steamworks.NET): a handler for a kind of result Steam broadcasts.
namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate m_func;

        private Callback(DispatchDelegate func)
        {
            m_func = func;
            CallbackDispatcher.Register(typeof(T), on_callback);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public void Unregister()
        {
            CallbackDispatcher.Unregister(typeof(T), on_callback);
        }

        private void on_callback(object result)
        {
            m_func((T)result);
        }
    }
}
