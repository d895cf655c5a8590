// Stands in for AndroidX.Lifecycle: the process lifecycle follows its activities' (ComponentActivity tells it), as
// Android's does: it starts and resumes with the first activity started and resumed, pauses and stops with the last
// (at once, where Android waits a moment); an observer added is brought up to the process's state. A process has one,
// made as it is first asked for (a host that starts the app anew in its own process clears _instance).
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
        private static ProcessLifecycleOwner _instance;

        private int _startedCounter;
        private int _resumedCounter;

        private ProcessLifecycleOwner()
        {
            Lifecycle = new ProcessLifecycle(this);
        }

        public static ProcessLifecycleOwner Get() => _instance ??= new ProcessLifecycleOwner();

        public Lifecycle Lifecycle { get; }

        /// <summary>
        /// Android's part: the process went through the event.
        /// </summary>
        public void Dispatch(Lifecycle.Event @event) => ((ProcessLifecycle)Lifecycle).Dispatch(this, @event);

        internal void ActivityStarted()
        {
            if (_startedCounter++ == 0)
                Dispatch(Lifecycle.Event.OnStart);
        }

        internal void ActivityResumed()
        {
            if (_resumedCounter++ == 0)
                Dispatch(Lifecycle.Event.OnResume);
        }

        internal void ActivityPaused()
        {
            if (--_resumedCounter == 0)
                Dispatch(Lifecycle.Event.OnPause);
        }

        internal void ActivityStopped()
        {
            if (--_startedCounter == 0)
                Dispatch(Lifecycle.Event.OnStop);
        }

        private sealed class ProcessLifecycle : Lifecycle
        {
            private readonly ProcessLifecycleOwner _owner;
            private readonly List<ILifecycleObserver> _observers = new List<ILifecycleObserver>();

            /// <summary>The events that led to the process's state: created, then started, then resumed.</summary>
            private readonly List<Event> _reached = new List<Event> { Event.OnCreate };

            public ProcessLifecycle(ProcessLifecycleOwner owner)
            {
                _owner = owner;
            }

            public override void AddObserver(ILifecycleObserver observer)
            {
                _observers.Add(observer);
                foreach (var @event in _reached.ToArray())
                {
                    (observer as ILifecycleEventObserver)?.OnStateChanged(_owner, @event);
                }
            }

            public override void RemoveObserver(ILifecycleObserver observer) => _observers.Remove(observer);

            internal void Dispatch(ILifecycleOwner owner, Event @event)
            {
                if (@event == Event.OnStart || @event == Event.OnResume)
                    _reached.Add(@event);
                else if (@event == Event.OnPause || @event == Event.OnStop)
                    _reached.RemoveAt(_reached.Count - 1);

                foreach (var observer in _observers.ToArray())
                {
                    (observer as ILifecycleEventObserver)?.OnStateChanged(owner, @event);
                }
            }
        }
    }
}
