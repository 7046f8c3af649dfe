// Stand-in for the Steam API: the queue that the async calls post their results to. The results
// reach the game in SteamAPI.RunCallbacks, as in Steam, never inside the call that started them.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    internal static class CallbackDispatcher
    {
        private class Pending
        {
            public SteamAPICall_t call;
            public object result;
            public bool io_failure;
        }

        private static readonly List<Pending> s_pending = new List<Pending>();
        private static readonly List<object> s_broadcasts = new List<object>();
        private static readonly Dictionary<ulong, Action<object, bool>> s_call_results = new Dictionary<ulong, Action<object, bool>>();
        private static readonly Dictionary<Type, List<Action<object>>> s_callbacks = new Dictionary<Type, List<Action<object>>>();
        private static ulong s_next_call = 1;

        public static SteamAPICall_t NewCall()
        {
            return new SteamAPICall_t(s_next_call++);
        }

        public static void PostCallResult(SteamAPICall_t call, object result, bool io_failure)
        {
            s_pending.Add(new Pending { call = call, result = result, io_failure = io_failure });
        }

        public static void PostCallback(object result)
        {
            s_broadcasts.Add(result);
        }

        public static void SetCallResult(SteamAPICall_t call, Action<object, bool> handler)
        {
            s_call_results[call.m_SteamAPICall] = handler;
        }

        public static void CancelCallResult(SteamAPICall_t call)
        {
            s_call_results.Remove(call.m_SteamAPICall);
        }

        public static void Register(Type t, Action<object> handler)
        {
            if (!s_callbacks.TryGetValue(t, out List<Action<object>> l))
            {
                l = new List<Action<object>>();
                s_callbacks[t] = l;
            }
            l.Add(handler);
        }

        public static void Unregister(Type t, Action<object> handler)
        {
            if (s_callbacks.TryGetValue(t, out List<Action<object>> l))
            {
                l.Remove(handler);
            }
        }

        /// <summary>
        /// Unlike Steamworks.NET, which takes results from the Steam client through manual
        /// dispatch, this stub hands out only what was posted here. Call results go first and
        /// broadcasts after them, each in the order posted. Anything posted during a pass waits for
        /// the next run, and a result whose call has no handler set is dropped.
        /// </summary>
        public static void Run()
        {
            Pending[] pending = s_pending.ToArray();
            s_pending.Clear();
            foreach (Pending p in pending)
            {
                if (s_call_results.TryGetValue(p.call.m_SteamAPICall, out Action<object, bool> handler))
                {
                    s_call_results.Remove(p.call.m_SteamAPICall);
                    handler(p.result, p.io_failure);
                }
            }

            object[] broadcasts = s_broadcasts.ToArray();
            s_broadcasts.Clear();
            foreach (object b in broadcasts)
            {
                if (s_callbacks.TryGetValue(b.GetType(), out List<Action<object>> l))
                {
                    foreach (Action<object> h in l.ToArray())
                    {
                        h(b);
                    }
                }
            }
        }

        public static void Clear()
        {
            s_pending.Clear();
            s_broadcasts.Clear();
            s_call_results.Clear();
        }
    }
}
