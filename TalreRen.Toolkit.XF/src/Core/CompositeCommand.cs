/*
 * Treats a list of commands as one ICommand. CanExecute combines the members' answers according to
 * ExecutionStrategy. Execute runs each member that can execute at that moment. If any member is an
 * IAsyncCommand, every run is queued onto ReactiveUI's main-thread scheduler and gated by a shared
 * one-slot semaphore, so only one member's work is in progress at a time. Otherwise the members
 * run synchronously in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Windows.Input;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;

namespace TalreRen.Toolkit.XF.Core
{
    public class CompositeCommand : List<ICommand>, ICommand
    {
        /// <summary>
        /// Created only on the asynchronous path and shared across Execute calls, so runs queued by
        /// separate calls also wait for each other.
        /// </summary>
        private readonly Lazy<SemaphoreSlim> _semaphoreSlim;

        public CompositeCommand()
        {
            _semaphoreSlim = new Lazy<SemaphoreSlim>(() => new SemaphoreSlim(1));
        }

        public CompositeCommand(IEnumerable<ICommand> collection) : base(collection)
        {
            _semaphoreSlim = new Lazy<SemaphoreSlim>(() => new SemaphoreSlim(1));
        }

        public CommandExecutionStrategy ExecutionStrategy { get; set; }

        public event EventHandler CanExecuteChanged
        {
            // A handler reaches only the commands in the list at the moment it subscribes.
            // Commands added later never raise it, and removal detaches only from the current
            // members.
            add
            {
                foreach (var c in this)
                {
                    c.CanExecuteChanged += value;
                }
            }
            remove
            {
                foreach (var c in this)
                {
                    c.CanExecuteChanged -= value;
                }
            }
        }

        public bool CanExecute(object parameter)
        {
            // With an empty list, Any yields false while All yields true.
            return ExecutionStrategy == CommandExecutionStrategy.Any
                ? this.Any(c => c.CanExecute(parameter))
                : this.All(c => c.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            if (this.Any(x => x is IAsyncCommand))
            {
                var semaphoreSlim = _semaphoreSlim.Value;

                foreach (var c in this)
                {
                    // CanExecute is checked when a run is queued, not when the queued work later
                    // runs.
                    if (c.CanExecute(parameter))
                    {
                        if (c is IAsyncCommand ac)
                            Observable.Return(Unit.Default).ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(async _ =>
                                {
                                    // Each member holds the semaphore until its ExecuteAsync task
                                    // completes, and finally releases it even if that task faults.
                                    await semaphoreSlim.WaitAsync();
                                    try
                                    {
                                        await ac.ExecuteAsync();
                                    }
                                    finally
                                    {
                                        semaphoreSlim.Release();
                                    }
                                });
                        else
                        {
                            Observable.Return(Unit.Default).ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(async _ =>
                                {
                                    // In a mixed list, synchronous members also take the
                                    // semaphore, so they wait behind any async member still
                                    // running.
                                    await semaphoreSlim.WaitAsync();
                                    try
                                    {
                                        c.Execute(parameter);
                                    }
                                    finally
                                    {
                                        semaphoreSlim.Release();
                                    }
                                });
                        }
                    }
                }
            }
            else
            {
                // Without async members, commands run in list order on the caller's thread.
                foreach (var c in this)
                {
                    if (c.CanExecute(parameter))
                        c.Execute(parameter);
                }
            }
        }
    }
}
