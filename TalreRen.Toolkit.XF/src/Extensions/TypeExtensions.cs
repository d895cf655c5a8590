/*
 * Reverses IsAssignableFrom so the check reads from the source type:
 * typeof(string).IsAssignableTo<object>() is true.
 */
using System;
using System.Reflection;

namespace TalreRen.Toolkit.XF.Extensions
{
    static class TypeExtensions
    {
        public static bool IsAssignableTo(this Type type, Type assignableType) =>
            assignableType.IsAssignableFrom(type);

        public static bool IsAssignableTo<T>(this Type type) => typeof(T).IsAssignableFrom(type);
    }
}
