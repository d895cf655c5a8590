/*
 * Stands in for interfaces through DispatchProxy: Of<T> creates the proxy and stores values under
 * member names, and Invoke answers every call from that table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Program.Tests.Business.Contract
{
    /// <summary>
    /// Builds a model interface whose getters answer the given values and defaults otherwise.
    /// </summary>
    public class Fake : DispatchProxy
    {
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        public static T Of<T>(params (string name, object value)[] values)
        {
            // Create returns the proxy typed as T, which is also a Fake, hence the cast through
            // object; a repeated name keeps the last value.
            var fake = DispatchProxy.Create<T, Fake>();
            foreach (var (name, value) in values)
            {
                ((Fake)(object)fake)._values[name] = value;
            }
            return fake;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // A getter get_X looks up X; any other method is looked up by its own name, so its
            // arguments never matter.
            var name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            if (_values.TryGetValue(name, out var value)) return value;
            // Unset value types get their default, such as false or 0; reference types and void
            // get null.
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }
}
