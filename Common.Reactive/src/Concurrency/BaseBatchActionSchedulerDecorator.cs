using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using Common.Contract.Logger;
using Common.Extension;

namespace Common.Reactive.Concurrency
{
    /// <summary>
    /// Collects immediate-schedule requests and runs them together on the inner scheduler;
    /// subclasses decide when a batch starts.
    /// </summary>
    public abstract class BaseBatchActionSchedulerDecorator : IScheduler
    {
        private readonly ILogger _logger;
        private readonly IScheduler _innerScheduler;
        // Kept in the order the actions were scheduled, the order a batch runs them in (a set
        // would hand out first a later action put in the slot of a disposed one).
        private List<IActionWrapper> _actionWrappers;

        // We have to lock our execution up as ReactiveUI makes use of multiple threads when
        // calling .Schedule, which breaks differently.
        private SemaphoreSlim _semaphoreSlim;

        protected BaseBatchActionSchedulerDecorator(ILogger logger, IScheduler innerScheduler)
        {
            innerScheduler.AssertNotNull("innerScheduler");

            _logger = logger;
            _innerScheduler = innerScheduler;
            _actionWrappers = new List<IActionWrapper>();
            _semaphoreSlim = new SemaphoreSlim(1);
        }

        public DateTimeOffset Now => _innerScheduler.Now;

        protected IScheduler InnerScheduler => _innerScheduler;

        protected List<IActionWrapper> ActionWrappers => _actionWrappers;

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            try
            {
                // Wait sits inside the try, so if it throws, the finally still calls Release and
                // the count can exceed one.
                _semaphoreSlim.Wait();
                var actionWrapper = new ActionWrapper<TState>(state, action);
                _actionWrappers.Add(actionWrapper);

                // We want to schedule only until _after_ we've set our action to be
                // executed - otherwise we might get some potential issues when new
                // actions are flooding through the system being operated on.
                DoInnerScheduling();

                // Disposing removes the action only if its batch has not yet been taken; after
                // that it has no effect.
                return Disposable.Create(() =>
                    {
                        try
                        {
                            _semaphoreSlim.Wait();
                            _actionWrappers.Remove(actionWrapper);
                        }
                        finally
                        {
                            _semaphoreSlim.Release();
                        }
                    });
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Timed requests bypass batching and go straight to the inner scheduler.
        /// </summary>
        public IDisposable Schedule<TState>(
            TState state,
            TimeSpan dueTime,
            Func<IScheduler, TState, IDisposable> action)
        {
            return _innerScheduler.Schedule(
                state,
                dueTime,
                action);
        }

        public IDisposable Schedule<TState>(
            TState state,
            DateTimeOffset dueTime,
            Func<IScheduler, TState, IDisposable> action)
        {
            return _innerScheduler.Schedule(
                state,
                dueTime,
                action);
        }

        protected void ScheduleBatchExecution(string executionId = null)
        {
            // The decorator itself is passed as state, but ExecuteAll ignores it.
            _innerScheduler.Schedule(
                this,
                (scheduler, state) =>
                {
                    ExecuteAll(scheduler, executionId);
                });
        }

        private void ExecuteAll(IScheduler scheduler, string executionId)
        {
            IList<IActionWrapper> actionWrappers;

            try
            {
                _semaphoreSlim.Wait();

                // A batch may be triggered after every queued action was disposed, so an empty set
                // is simply skipped.
                if (!_actionWrappers.Any())
                {
                    return;
                }

                // The set is copied and cleared under the lock so actions can be run outside it;
                // actions scheduled meanwhile go into the next batch.
                actionWrappers = _actionWrappers.ToList();
                _actionWrappers.Clear();
            }
            finally
            {
                _semaphoreSlim.Release();
            }

            _logger.Trace($"Will execute {actionWrappers.Count} actions at once [exId:{executionId}]");

            // If one action throws, the rest of this batch is lost because the set was already
            // cleared.
            foreach (var actionWrapper in actionWrappers)
            {
                actionWrapper.Execute(scheduler);
            }
        }

        #region Protected Abstract Methods

        /// <summary>
        /// Whenever a new <see cref="ActionWrapper{TState}"/> gets added to <see cref="_actionWrappers"/>,
        /// this gets called so sub-classes can do what they need to do.
        /// </summary>
        protected abstract void DoInnerScheduling();

        #endregion

        public interface IActionWrapper
        {
            void Execute(IScheduler scheduler);
        }

        internal class ActionWrapper<TState> : IActionWrapper
        {
            private readonly TState _state;
            private readonly Func<IScheduler, TState, IDisposable> _action;

            public ActionWrapper(TState state, Func<IScheduler, TState, IDisposable> action)
            {
                _state = state;
                _action = action;
            }

            public IDisposable ActionSchedulingHandle { get; set; }

            public void Execute(IScheduler scheduler)
            {
                _action(scheduler, _state);
            }
        }
    }
}
