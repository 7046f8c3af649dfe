using System;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// A screen's messages, by name: actions (coroutines the caller waits on), immediate actions
    /// (plain calls) and requests (calls that answer a value). A handler only talks to its screen
    /// through these names. Registering a name again replaces the earlier entry.
    /// </summary>
    public class MessageHandlerRegistry
    {
        public delegate IEnumerator CrtAction();

        private readonly Dictionary<string, Func<object, IEnumerator>> m_actions = new Dictionary<string, Func<object, IEnumerator>>();
        private readonly Dictionary<string, Action<object>> m_immediate_actions = new Dictionary<string, Action<object>>();
        private readonly Dictionary<string, Func<object, object>> m_requests = new Dictionary<string, Func<object, object>>();

        public void RegisterAction(string name, CrtAction action)
        {
            m_actions[name] = arg => action();
        }

        public void RegisterAction<T>(string name, Func<T, IEnumerator> action)
        {
            m_actions[name] = arg => action(convert<T>(arg));
        }

        public void RegisterImmediateAction(string name, Action action)
        {
            m_immediate_actions[name] = arg => action();
        }

        public void RegisterImmediateAction<T>(string name, Action<T> action)
        {
            m_immediate_actions[name] = arg => action(convert<T>(arg));
        }

        public void RegisterRequest<TResult>(string name, Func<TResult> request)
        {
            m_requests[name] = arg => request();
        }

        public void RegisterRequest<TArg, TResult>(string name, Func<TArg, TResult> request)
        {
            m_requests[name] = arg => request(convert<TArg>(arg));
        }

        public bool HasMessage(string name)
        {
            return m_actions.ContainsKey(name) || m_immediate_actions.ContainsKey(name) || m_requests.ContainsKey(name);
        }

        /// <summary>
        /// The action's coroutine, or null (nothing to wait on) for a name that is not registered.
        /// </summary>
        public IEnumerator DoAction(string name, object arg)
        {
            Func<object, IEnumerator> action;
            if (!m_actions.TryGetValue(name, out action))
            {
                UnityEngine.Debug.LogError("MessageHandlerRegistry: no action " + name);
                return null;
            }
            return action(arg);
        }

        public void DoImmediateAction(string name, object arg)
        {
            Action<object> action;
            if (!m_immediate_actions.TryGetValue(name, out action))
            {
                UnityEngine.Debug.LogError("MessageHandlerRegistry: no immediate action " + name);
                return;
            }
            action(arg);
        }

        /// <summary>
        /// The request's answer, or default(T) for a name that is not registered.
        /// </summary>
        public T GetValue<T>(string name, object arg)
        {
            Func<object, object> request;
            if (!m_requests.TryGetValue(name, out request))
            {
                UnityEngine.Debug.LogError("MessageHandlerRegistry: no request " + name);
                return default(T);
            }
            return convert<T>(request(arg));
        }

        /// <summary>
        /// A sender's argument of a different static type than the receiver's: numbers and enums
        /// are converted, anything else is cast.
        /// </summary>
        private static T convert<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (t.IsEnum)
            {
                return (T)Enum.ToObject(t, value);
            }
            if (t.IsPrimitive && value is IConvertible)
            {
                return (T)Convert.ChangeType(value, t);
            }
            return (T)value;
        }
    }
}
