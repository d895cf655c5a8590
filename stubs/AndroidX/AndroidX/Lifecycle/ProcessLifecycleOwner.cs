// Stands in for AndroidX.Lifecycle: the process lifecycle tells its observers the events the host raises
// (Dispatch), as the app comes to the foreground or goes to the background.
using System.Collections.Generic;

namespace AndroidX.Lifecycle
{
    public partial interface ILifecycleObserver : Android.Runtime.IJavaObject
    {
    }

    public partial interface ILifecycleEventObserver : ILifecycleObserver
    {
        void OnStateChanged(ILifecycleOwner source, Lifecycle.Event @event);
    }

    public abstract partial class Lifecycle : Java.Lang.Object
    {
        public abstract void AddObserver(ILifecycleObserver observer);

        public abstract void RemoveObserver(ILifecycleObserver observer);

        public sealed partial class Event : Java.Lang.Object
        {
            private readonly string _name;

            private Event(string name)
            {
                _name = name;
            }

            public static Event OnCreate { get; } = new Event("ON_CREATE");

            public static Event OnStart { get; } = new Event("ON_START");

            public static Event OnResume { get; } = new Event("ON_RESUME");

            public static Event OnPause { get; } = new Event("ON_PAUSE");

            public static Event OnStop { get; } = new Event("ON_STOP");

            public static Event OnDestroy { get; } = new Event("ON_DESTROY");

            public string Name() => _name;

            public override string ToString() => _name;
        }
    }

    public partial class ProcessLifecycleOwner : Java.Lang.Object, ILifecycleOwner
    {
        private static readonly ProcessLifecycleOwner _instance = new ProcessLifecycleOwner();

        public static ProcessLifecycleOwner Get() => _instance;

        public Lifecycle Lifecycle { get; } = new ProcessLifecycle();

        /// <summary>
        /// Android's part, for the host: the process went through the event.
        /// </summary>
        public void Dispatch(Lifecycle.Event @event) => ((ProcessLifecycle)Lifecycle).Dispatch(this, @event);

        private sealed class ProcessLifecycle : Lifecycle
        {
            private readonly List<ILifecycleObserver> _observers = new List<ILifecycleObserver>();

            public override void AddObserver(ILifecycleObserver observer) => _observers.Add(observer);

            public override void RemoveObserver(ILifecycleObserver observer) => _observers.Remove(observer);

            internal void Dispatch(ILifecycleOwner owner, Event @event)
            {
                foreach (var observer in _observers.ToArray())
                {
                    (observer as ILifecycleEventObserver)?.OnStateChanged(owner, @event);
                }
            }
        }
    }
}
