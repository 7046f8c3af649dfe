// Stand-in for the Steam API (Steamworks.NET): a handler for the result of one async call.
namespace Steamworks
{
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate m_func;
        private SteamAPICall_t m_call = SteamAPICall_t.Invalid;

        private CallResult(APIDispatchDelegate func)
        {
            m_func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        /// <summary>
        /// Waits for the given call; a call set before is no longer waited for.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                m_func = func;
            }
            Cancel();
            m_call = hAPICall;
            CallbackDispatcher.SetCallResult(hAPICall, on_result);
        }

        public bool IsActive()
        {
            return m_call != SteamAPICall_t.Invalid;
        }

        public void Cancel()
        {
            if (IsActive())
            {
                CallbackDispatcher.CancelCallResult(m_call);
                m_call = SteamAPICall_t.Invalid;
            }
        }

        private void on_result(object result, bool io_failure)
        {
            m_call = SteamAPICall_t.Invalid;
            if (m_func != null)
            {
                m_func((T)result, io_failure);
            }
        }
    }
}
