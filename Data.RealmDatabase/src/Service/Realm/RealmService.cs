/*
 * Runs all work on one Realm file on a single dedicated thread. Callers post callbacks to a
 * blocking queue, which the thread drains in order after opening the Realm once. A custom
 * synchronization context posts the code after each await back into the same queue. Results come
 * back as tasks, or the synchronous overloads wait for them.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Realms;

namespace Data.RealmDatabase.Service.Realm
{
    /// <summary>
    /// Runs the callbacks one after the other on a thread of its own, which holds the one Realm
    /// opened on the configuration. Awaits inside a callback resume on that thread.
    /// </summary>
    public class RealmService : IRealmService
    {
        /// <summary>
        /// Holds the work items for the Realm thread, taken in posting order. Calling
        /// CompleteAdding on this queue is what closes the service.
        /// </summary>
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly RealmConfigurationBase _realmConfiguration;
        private readonly Thread _thread;
        private Realms.Realm _realm;
        private Exception _openException;

        public RealmService(RealmConfigurationBase realmConfiguration)
        {
            _realmConfiguration = realmConfiguration;
            // A background thread does not keep the process alive. The database path in its name
            // tells the threads of several services apart.
            _thread = new Thread(Run) { IsBackground = true, Name = "Realm " + realmConfiguration.DatabasePath };
            _thread.Start();
        }

        /// <summary>
        /// True once CloseAsync or Dispose has run. RealmServiceProvider reads it to replace a
        /// closed service.
        /// </summary>
        internal bool IsClosed => _queue.IsAddingCompleted;

        public void ExecuteInRealmThread(Action<Realms.Realm> action)
        {
            ExecuteInRealmThread<object>(realm =>
            {
                action(realm);
                return null;
            });
        }

        public TResult ExecuteInRealmThread<TResult>(Func<Realms.Realm, TResult> func)
        {
            // On the Realm thread itself the func runs at once. Posting it and then blocking there
            // would wait for an item that only the blocked thread could run.
            return Thread.CurrentThread == _thread ? func(_realm) : ExecuteInRealmThreadAsync(func).GetAwaiter().GetResult();
        }

        public Task ExecuteInRealmThreadAsync(Action<Realms.Realm> action)
        {
            // A typed null: a bare one would also convert to Task<object> and pick the overload
            // that awaits it.
            return ExecuteInRealmThreadAsync<object>(realm =>
            {
                action(realm);
                return (object)null;
            });
        }

        public Task<TResult> ExecuteInRealmThreadAsync<TResult>(Func<Realms.Realm, TResult> func)
        {
            // The synchronous func runs on the Realm thread and its result is wrapped in a
            // completed task, so both overloads share one queued path.
            return ExecuteInRealmThreadAsync(realm => Task.FromResult(func(realm)));
        }

        public Task<TResult> ExecuteInRealmThreadAsync<TResult>(Func<Realms.Realm, Task<TResult>> func)
        {
            if (Thread.CurrentThread == _thread)
            {
                return func(_realm);
            }

            // RunContinuationsAsynchronously stops the caller's continuation from running inline
            // inside SetResult on the Realm thread, where it would hold up the queue.
            var completion = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The async lambda becomes an Action. Its code up to the first unfinished await runs
            // in the loop, and the context posts the rest back. Any exception goes into the task,
            // so none reaches the loop.
            Post(async () =>
            {
                try
                {
                    if (_openException != null)
                    {
                        throw _openException;
                    }

                    completion.SetResult(await func(_realm));
                }
                catch (Exception e)
                {
                    completion.SetException(e);
                }
            });
            return completion.Task;
        }

        public Task CloseAsync()
        {
            var closed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The marker is queued before adding is completed, so it is the last item and
            // completes only after every earlier item has run. A second CloseAsync throws
            // ObjectDisposedException from Post.
            Post(() => closed.SetResult(true));
            _queue.CompleteAdding();
            return closed.Task;
        }

        public void Dispose()
        {
            // Stops new work without waiting. Queued items still run, then the loop ends and the
            // Realm is disposed.
            if (!_queue.IsAddingCompleted)
            {
                _queue.CompleteAdding();
            }
        }

        private void Post(Action action)
        {
            if (!TryPost(action))
            {
                throw new ObjectDisposedException(nameof(RealmService), "The realm service is closed.");
            }
        }

        /// <summary>
        /// After CompleteAdding, Add throws InvalidOperationException. TryPost turns this into
        /// false, and Post turns it into ObjectDisposedException.
        /// </summary>
        private bool TryPost(Action action)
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

        private void Run()
        {
            // Set first, so awaits inside every callback capture this context and resume on this
            // thread.
            SynchronizationContext.SetSynchronizationContext(new RealmThreadSynchronizationContext(this));
            try
            {
                // Opened here because a Realm instance may only be used on the thread that opened
                // it.
                _realm = Realms.Realm.GetInstance(_realmConfiguration);
            }
            catch (Exception e)
            {
                // Each callback then fails with the reason the Realm could not be opened.
                _openException = e;
            }

            // using accepts a null _realm after a failed open. The loop blocks until an item
            // arrives and ends once adding is completed and the queue is empty.
            using (_realm)
            {
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Brings the continuations of the callbacks back to the Realm thread.
        /// </summary>
        private sealed class RealmThreadSynchronizationContext : SynchronizationContext
        {
            private readonly RealmService _realmService;

            public RealmThreadSynchronizationContext(RealmService realmService)
            {
                _realmService = realmService;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                // Once the service is closed, continuations of callbacks that are still awaiting
                // run on the thread pool instead, so their tasks still complete.
                if (!_realmService.TryPost(() => d(state)))
                {
                    ThreadPool.QueueUserWorkItem(_ => d(state));
                }
            }
        }
    }
}
