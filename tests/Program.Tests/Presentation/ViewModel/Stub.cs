/*
 * Provides the stub proxy used across the view model tests, plus a scheduler provider that runs
 * all work immediately on the calling thread. A stub answers each call by method name from On, or
 * with an empty value built from the return type, and records every call in order. Nested Task and
 * IObservable return types are handled recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Common.Reactive.Contract.Provider;

namespace Program.Tests.Presentation.ViewModel
{
    /// <summary>
    /// An interface stand-in: members answer from <see cref="On"/> by name, or else with an empty
    /// value (completed task, silent observable, default); every call is recorded.
    /// </summary>
    public class Stub<T> : DispatchProxy where T : class
    {
        /// <summary>
        /// Keyed by method name only, so overloads share one answer. Property getters use names
        /// such as "get_Id".
        /// </summary>
        public Dictionary<string, Func<object[], object>> On { get; } = new Dictionary<string, Func<object[], object>>();

        /// <summary>
        /// Holds every call in the order made, with its raw argument array.
        /// </summary>
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string Name, object[] Args)>();

        public T Object => this as T;

        /// <summary>
        /// DispatchProxy.Create returns T. The double cast recovers the proxy as Stub&lt;T&gt; so
        /// its dictionaries can be reached.
        /// </summary>
        public static Stub<T> Create() => (Stub<T>)(object)Create<T, Stub<T>>();

        public Stub<T> Returns(string name, object value)
        {
            // The value is captured once, so every call returns that same object.
            On[name] = _ => value;
            return this;
        }

        /// <summary>
        /// Gives the arguments of the latest call with that name. Enumerable.Last throws when no
        /// such call was made.
        /// </summary>
        public object[] Call(string name) => Calls.Last(c => c.Name == name).Args;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name, args));
            return On.TryGetValue(method.Name, out var answer) ? answer(args) : Empty(method.ReturnType);
        }

        private static object Empty(Type type)
        {
            if (type == typeof(void))
                return null;
            if (type == typeof(Task))
                return Task.CompletedTask;
            // For Task<T>, builds Task.FromResult of T's empty value; for example Task<bool>
            // becomes a completed task holding false.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GenericTypeArguments[0])
                                   .Invoke(null, new[] { Empty(type.GenericTypeArguments[0]) });
            // For IObservable<T>, Observable.Never is used, which neither emits nor completes.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IObservable<>))
                return typeof(Observable).GetMethod(nameof(Observable.Never), Type.EmptyTypes).MakeGenericMethod(type.GenericTypeArguments[0])
                                         .Invoke(null, null);
            // Non-nullable value types get their default instance, such as 0 or false; everything
            // else, nullable types included, gets null.
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }
    }

    internal class ImmediateSchedulerProvider : ISchedulerProvider
    {
        /// <summary>
        /// Scheduler.Immediate runs scheduled work synchronously on the calling thread, for both
        /// the main thread and the task pool.
        /// </summary>
        public IScheduler MainThreadScheduler => Scheduler.Immediate;

        public IScheduler TaskPoolScheduler => Scheduler.Immediate;
    }
}
