// Stand-in for AOT.MonoPInvokeCallbackAttribute: marks methods that native code calls back (IL2CPP/Mono AOT); has no effect here.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
