// Stands in for Android.OS.Looper's main thread and its loop: the main looper's thread (the host's, made so by
// PrepareMainLooper, or, where no host did, as in a test runner, a thread of its own started at its first use) takes
// the work posted to its synchronization context (Android.App.Application.SynchronizationContext, that thread's
// context, as Xamarin.Android gives it) from its queue and runs it in order, one piece at a time, each after its
// poster has returned. Work posted through a Handler runs on the Forms dispatcher (Handler.cs).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public partial class Looper
    {
        private static readonly object _preparing = new object();
        private static Looper _mainLooper;

        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        private Looper(Thread thread)
        {
            _thread = thread;
            SynchronizationContext = new LooperSynchronizationContext(this);
        }

        public static Looper MainLooper
        {
            get
            {
                lock (_preparing)
                {
                    if (_mainLooper == null)
                    {
                        var thread = new Thread(() =>
                        {
                            SynchronizationContext.SetSynchronizationContext(_mainLooper.SynchronizationContext);
                            Loop();
                        }) { IsBackground = true, Name = "main" };
                        _mainLooper = new Looper(thread);
                        thread.Start();
                    }

                    return _mainLooper;
                }
            }
        }

        /// <summary>
        /// Whether the calling thread is the looper's.
        /// </summary>
        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        /// <summary>
        /// The context that posts to the looper (Android.App.Application.SynchronizationContext for the main one).
        /// </summary>
        internal SynchronizationContext SynchronizationContext { get; }

        /// <summary>
        /// Makes the calling thread the main thread, with its synchronization context.
        /// </summary>
        public static void PrepareMainLooper()
        {
            lock (_preparing)
            {
                if (_mainLooper != null)
                {
                    throw new InvalidOperationException("The main Looper has already been prepared.");
                }

                _mainLooper = new Looper(Thread.CurrentThread);
                SynchronizationContext.SetSynchronizationContext(_mainLooper.SynchronizationContext);
            }
        }

        /// <summary>
        /// Runs the work posted to the calling thread's looper until it quits. An exception the work throws ends the
        /// process unless Android.Runtime.AndroidEnvironment's UnhandledExceptionRaiser handles it.
        /// </summary>
        public static void Loop()
        {
            var looper = MainLooper.IsCurrentThread ? MainLooper : throw new InvalidOperationException("No Looper; Looper.prepare() wasn't called on this thread.");
            foreach (var action in looper._queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e) when (Android.Runtime.AndroidEnvironment.Raise(e))
                {
                }
            }
        }

        public void Quit() => _queue.CompleteAdding();

        /// <summary>
        /// Queues the work; false once the looper has quit.
        /// </summary>
        private bool Enqueue(Action action)
        {
            try
            {
                _queue.Add(action);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper) => _looper = looper;

            public override void Post(SendOrPostCallback d, object state) => _looper.Enqueue(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }

                using var done = new ManualResetEventSlim();
                _looper.Enqueue(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
