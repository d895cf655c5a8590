// Stands in for the Java side of the SDKs the bindings call where a call answers through a callback: the Freshchat
// SDK (a chat service) has no unread messages, so getUnreadCountAsync tells its callback success and a count of 0.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Java.Interop
{
    public static partial class JniRuntime
    {
        private static readonly Dictionary<string, Action<object[]>> _answers = new Dictionary<string, Action<object[]>>
        {
            ["com/freshchat/consumer/sdk/Freshchat.getUnreadCountAsync"] = arguments => Callback(arguments[0], "OnResult", "StatusSuccess", 0)
        };

        /// <summary>
        /// Calls the callback's method with the status its first parameter's class names and the value given.
        /// </summary>
        private static void Callback(object callback, string method, string status, object value)
        {
            var callbackMethod = callback?.GetType().GetMethod(method);
            var statusValue = callbackMethod?.GetParameters()[0].ParameterType.GetProperty(status, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            callbackMethod?.Invoke(callback, new[] { statusValue, value });
        }

        private static void Answer(string typeName, string name, object[] arguments)
        {
            if (_answers.TryGetValue(typeName + "." + name, out var answer))
            {
                answer(arguments);
            }
        }
    }
}
