// Stand-in for the Unity engine: AOT.MonoPInvokeCallbackAttribute, which marks a static method
// that native code calls back (needed under ahead-of-time compilation; nothing to do here).
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
