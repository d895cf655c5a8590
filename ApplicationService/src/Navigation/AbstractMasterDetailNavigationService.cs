/*
 * Keeps a stack of navigable view models for a master-detail shell and drives an abstract platform
 * layer to show them. Every public operation first takes _navigationLock so navigations run one at
 * a time, while _historyLock guards the history list that both background view-model creation and
 * popping touch. Push-style calls build the view model on the thread pool and hand the platform
 * layer a delegate that resolves activators from the still-pending view-model task, then publish a
 * Push event. Pops trim the history from the top, call the platform pop once per removed entry and
 * publish Pop events. Removed view models flagged for auto-dispose are disposed at once or held
 * until a later non-deferred pop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Navigation.ViewActivator;
using Common.Contract.Logger;
using Common.Extension;

namespace ApplicationService.Navigation
{
    /// <summary>
    /// Subclasses supply the platform steps for showing, presenting, pushing and popping, plus the
    /// master visibility; this base owns the history, locking, events and disposal.
    /// </summary>
    public abstract class AbstractMasterDetailNavigationService : IMasterDetailNavigationService
    {
        private readonly ILogger _logger;
        private readonly IViewActivatorResolver _viewActivatorResolver;
        private readonly IMenuResolver _menuResolver;
        private readonly MasterDetailViewActivatorFactory _masterDetailPageViewActivatorFactory;

        /// <summary>
        /// Taken both by the calling flow and by the thread-pool task that registers a new view
        /// model, so it is never held while awaiting that view model, which would stall the
        /// registering task.
        /// </summary>
        private readonly SemaphoreSlim _historyLock = new SemaphoreSlim(1);
        /// <summary>
        /// Ordered oldest to newest; the last entry is the top of the stack and is the one pops
        /// remove first.
        /// </summary>
        private readonly List<ViewModelHistory> _viewModelHistories;

        /// <summary>
        /// Auto-dispose view models from deferred pops, kept alive until the next non-deferred pop
        /// disposes them.
        /// </summary>
        private readonly List<INavigableViewModel> _deferredViewModelList;
        /// <summary>
        /// Held for a whole public operation, so one navigation's platform calls and history
        /// changes never interleave with another's.
        /// </summary>
        private readonly SemaphoreSlim _navigationLock = new SemaphoreSlim(1);
        /// <summary>
        /// Events carry weak references, so a subscriber holding an event does not keep a popped
        /// view model alive.
        /// </summary>
        private readonly ISubject<NavigationEvent> _navigationEventSubject;

        protected AbstractMasterDetailNavigationService(
            ILogger logger,
            IViewActivatorResolver viewResolver, IMenuResolver menuResolver,
            MasterDetailViewActivatorFactory masterDetailPageViewActivatorFactory)
        {
            logger.AssertNotNull(nameof(logger));
            viewResolver.AssertNotNull(nameof(viewResolver));
            menuResolver.AssertNotNull(nameof(menuResolver));
            masterDetailPageViewActivatorFactory.AssertNotNull(nameof(masterDetailPageViewActivatorFactory));

            this._logger = logger;
            this._viewActivatorResolver = viewResolver;
            this._menuResolver = menuResolver;
            this._masterDetailPageViewActivatorFactory = masterDetailPageViewActivatorFactory;

            _viewModelHistories = new List<ViewModelHistory>();
            _deferredViewModelList = new List<INavigableViewModel>();
            _navigationEventSubject = new Subject<NavigationEvent>();
        }

        public abstract bool IsMasterPresented { get; }
        /// <summary>
        /// Subject.OnNext calls subscribers synchronously on the navigating thread, so they run
        /// while this service still holds _navigationLock.
        /// </summary>
        public IObservable<NavigationEvent> NavigationEvents => _navigationEventSubject;

        /// <summary>
        /// Wraps the ready instance in a factory so both overloads share one path; only the history
        /// registration then runs on the thread pool.
        /// </summary>
        public Task NavigateToAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true)
            where TViewModel : INavigableViewModel
        {
            return NavigateToAsync(() => viewModel, autoDisposeViewModel);
        }

        /// <summary>
        /// Replaces the whole stack: existing entries are dropped, and the auto-dispose ones are
        /// disposed, before the new view model is created and shown.
        /// </summary>
        public async Task NavigateToAsync<TViewModel>(
            Func<TViewModel> viewModelFactory, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            try
            {
                // Kept until the Push event is published; the finally releases it on every exit,
                // including a failing factory.
                await _navigationLock.WaitAsync();

                _logger.Info($"Navigate to {typeof(TViewModel).Name}");

                try
                {
                    // Cleared before the new entry is added, so afterwards the history holds only
                    // the new view model once the background task registers it.
                    await _historyLock.WaitAsync();
                    foreach (ViewModelHistory viewModelHistory in _viewModelHistories)
                    {
                        if (viewModelHistory.AutoDispose)
                        {
                            viewModelHistory.ViewModel.Dispose();
                        }
                    }
                    _viewModelHistories.Clear();
                }
                finally
                {
                    _historyLock.Release();
                }

                // Completes only after the new entry is in the history, and links the thread-pool
                // creation to activator resolution and the awaits below.
                TaskCompletionSource<TViewModel> vmTcs = new TaskCompletionSource<TViewModel>();
                // Not awaited; errors never leave the task and are routed into vmTcs instead.
                _ = Task.Run(async () =>
                {
                    // The factory can throw before the lock is taken; this flag stops the finally
                    // from releasing a semaphore this task never entered.
                    bool historyLockAcquired = false;
                    try
                    {
                        TViewModel vm = viewModelFactory.Invoke();
                        await _historyLock.WaitAsync();
                        historyLockAcquired = true;
                        ViewModelHistory viewModelHistory = new ViewModelHistory(vm, autoDisposeViewModel);
                        _viewModelHistories.Add(viewModelHistory);

                        vmTcs.TrySetResult(vm);
                    }
                    catch (Exception e)
                    {
                        vmTcs.TrySetException(e);
                    }
                    finally
                    {
                        if (historyLockAcquired)
                        {
                            _historyLock.Release();
                        }
                    }
                });

                // The platform layer decides when to call the delegate; activator resolution
                // receives the pending task, so activators can be resolved before the view model
                // exists.
                await NavigateToAsync(() => ResolveActivatorAndActivate(vmTcs.Task));
                // A factory failure is rethrown here, after the platform call has returned; on
                // success this is the same instance the history recorded.
                TViewModel newViewModel = await vmTcs.Task;

                // Published only after both the platform navigation and the view-model creation
                // have succeeded.
                _navigationEventSubject.OnNext(new NavigationEvent(NavigationAction.Push,
                        new WeakReference<INavigableViewModel>(newViewModel)));
            }
            finally
            {
                _navigationLock.Release();
            }
        }

        protected abstract Task NavigateToAsync(
            Func<IMasterDetailViewActivator> viewActivator);

        public Task PresentModalAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true)
            where TViewModel : INavigableViewModel
        {
            return PresentModalAsync(() => viewModel, autoDisposeViewModel);
        }

        /// <summary>
        /// Same flow as the replacing NavigateToAsync, except existing history is kept and the
        /// modal view model is added on top.
        /// </summary>
        public async Task PresentModalAsync<TViewModel>(Func<TViewModel> viewModelFactory,
            bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            try
            {
                await _navigationLock.WaitAsync();

                _logger.Info($"Present {typeof(TViewModel).Name}");

                TaskCompletionSource<TViewModel> vmTcs = new TaskCompletionSource<TViewModel>();
                _ = Task.Run(async () =>
                {
                    bool historyLockAcquired = false;
                    try
                    {
                        TViewModel vm = viewModelFactory.Invoke();
                        await _historyLock.WaitAsync();
                        historyLockAcquired = true;
                        ViewModelHistory viewModelHistory = new ViewModelHistory(vm, autoDisposeViewModel);
                        _viewModelHistories.Add(viewModelHistory);

                        vmTcs.TrySetResult(vm);
                    }
                    catch (Exception e)
                    {
                        vmTcs.TrySetException(e);
                    }
                    finally
                    {
                        if (historyLockAcquired)
                        {
                            _historyLock.Release();
                        }
                    }
                });
                await PresentModalAsync(() => ResolveActivatorAndActivate(vmTcs.Task));
                TViewModel newViewModel = await vmTcs.Task;
                _navigationEventSubject.OnNext(new NavigationEvent(NavigationAction.Push,
                        new WeakReference<INavigableViewModel>(newViewModel)));
            }
            finally
            {
                // Logged in the finally, so the message also appears when presentation throws.
                _logger.Info($"Presented {typeof(TViewModel).Name}");
                _navigationLock.Release();
            }
        }

        protected abstract Task PresentModalAsync(
            Func<IMasterDetailViewActivator> viewActivator);

        public Task PushToNavigationStackAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true)
            where TViewModel : INavigableViewModel
        {
            return PushToNavigationStackAsync(() => viewModel, autoDisposeViewModel);
        }

        /// <summary>
        /// Same creation, registration and event flow as PresentModalAsync; only the platform step
        /// differs.
        /// </summary>
        public async Task PushToNavigationStackAsync<TViewModel>(Func<TViewModel> viewModelFactory,
            bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            try
            {
                await _navigationLock.WaitAsync();

                _logger.Info($"Push {typeof(TViewModel).Name}");

                TaskCompletionSource<TViewModel> vmTcs = new TaskCompletionSource<TViewModel>();
                _ = Task.Run(async () =>
                {
                    bool historyLockAcquired = false;
                    try
                    {
                        TViewModel vm = viewModelFactory.Invoke();
                        await _historyLock.WaitAsync();
                        historyLockAcquired = true;
                        ViewModelHistory viewModelHistory = new ViewModelHistory(vm, autoDisposeViewModel);
                        _viewModelHistories.Add(viewModelHistory);

                        vmTcs.TrySetResult(vm);
                    }
                    catch (Exception e)
                    {
                        vmTcs.TrySetException(e);
                    }
                    finally
                    {
                        if (historyLockAcquired)
                        {
                            _historyLock.Release();
                        }
                    }
                });
                await PushToNavigationStackAsync(() => ResolveActivatorAndActivate(vmTcs.Task));
                TViewModel newViewModel = await vmTcs.Task;
                _navigationEventSubject.OnNext(new NavigationEvent(NavigationAction.Push,
                        new WeakReference<INavigableViewModel>(newViewModel)));
            }
            finally
            {
                _navigationLock.Release();
            }
        }

        protected abstract Task PushToNavigationStackAsync(
            Func<IMasterDetailViewActivator> viewActivator);

        /// <summary>
        /// Removes only the top entry and makes one platform pop call.
        /// </summary>
        public async Task PopNavigationStackAsync(bool deferredViewModelDispose = false)
        {
            try
            {
                await _navigationLock.WaitAsync();
                // Both locks are held for the whole pop, so the history cannot change between
                // removing the entry and disposing it.
                await _historyLock.WaitAsync();

                if (_viewModelHistories.Count == 0)
                {
                    // With nothing recorded, the platform pop is skipped entirely; the finally
                    // still releases both locks.
                    return;
                }

                ViewModelHistory? history = _viewModelHistories.LastOrDefault();
                // A one-element array lets disposal share the path used by the ranged pop.
                ViewModelHistory[] histories = { history! };
                _viewModelHistories.RemoveAt(_viewModelHistories.Count - 1);

                await PopNavigationStackInternalAsync();

                _navigationEventSubject.OnNext(new NavigationEvent(NavigationAction.Pop,
                    new WeakReference<INavigableViewModel>(history!.ViewModel)));

                ViewModelDisposalHandling(histories, deferredViewModelDispose);
            }
            finally
            {
                _navigationLock.Release();
                _historyLock.Release();
            }
        }

        /// <summary>
        /// Pops the given view model and everything pushed after it. Matching is by reference from
        /// the top, so if the same instance appears twice, only its newest occurrence and the
        /// entries after it are removed.
        /// </summary>
        public async Task PopNavigationStackAsync(INavigableViewModel viewModel,
            bool deferredViewModelDispose = false)
        {
            try
            {
                await _navigationLock.WaitAsync();
                await _historyLock.WaitAsync();

                int historyIndex = _viewModelHistories.FindLastIndex(h => h.ViewModel == viewModel);
                if (historyIndex == -1)
                {
                    // An unknown view model is ignored: no platform pop, no event, no disposal.
                    return;
                }

                // Example: with five entries and the match at index 2, the count is 5 - 2 = 3, so
                // entries 2, 3 and 4 are removed and the platform pop runs three times.
                int viewModelPopCount = _viewModelHistories.Count - historyIndex;
                ViewModelHistory[] histories = _viewModelHistories.GetRange(historyIndex, viewModelPopCount).ToArray();
                _viewModelHistories.RemoveRange(historyIndex, viewModelPopCount);

                for (int i = 0; i < histories.Length; i++)
                {
                    await PopNavigationStackInternalAsync();
                    // Events follow array order, so the target view model's Pop event comes first
                    // and the former top's comes last, even though each platform call pops from
                    // the top.
                    _navigationEventSubject.OnNext(new NavigationEvent(NavigationAction.Pop,
                        new WeakReference<INavigableViewModel>(histories[i].ViewModel)));
                }

                ViewModelDisposalHandling(histories, deferredViewModelDispose);
            }
            finally
            {
                _navigationLock.Release();
                _historyLock.Release();
            }
        }

        protected abstract Task PopNavigationStackInternalAsync();

        public abstract Task SetIsMasterPresentedAsync(bool isPresented);

        /// <summary>
        /// Builds the activator pair for one navigation: the detail comes from the pending
        /// view-model task, and a master exists only when the menu resolver supplies one.
        /// </summary>
        private IMasterDetailViewActivator ResolveActivatorAndActivate<TViewModel>(
            Task<TViewModel> asyncViewModel)
            where TViewModel : INavigableViewModel
        {
            IViewActivator detailActivator = _viewActivatorResolver.ResolveAndActivate(asyncViewModel);
            INavigableViewModel? master = _menuResolver.Resolve(asyncViewModel);
            if (master != null)
            {
                // The master view model already exists, so its activator is resolved and activated
                // with it straight away.
                IViewActivator masterActivator = _viewActivatorResolver.ResolveAndActivate(master);
                masterActivator.Activate(master);
                return _masterDetailPageViewActivatorFactory.Invoke(masterActivator, detailActivator);
            }
            // No menu for this view model, so the factory receives a null master and only the
            // detail activator.
            return _masterDetailPageViewActivatorFactory.Invoke(null, detailActivator);
        }

        /// <summary>
        /// Only entries flagged AutoDispose are collected; the others are never disposed by this
        /// service.
        /// </summary>
        private void ViewModelDisposalHandling(ViewModelHistory[] histories, bool deferred)
        {
            // Takes a monitor on the semaphore object itself, not a semaphore wait, to keep
            // updates to _deferredViewModelList exclusive among callers of this method.
            lock (_historyLock)
            {
                INavigableViewModel[] autoDisposableHistories = histories
                    .Where(h => h.AutoDispose)
                    .Select(h => h.ViewModel)
                    .ToArray();

                // The old view is not needed anymore and would possibly have is bindings
                // disabled already if needed in BasicViewModel.AssertIfCurrent(),
                // but Xamarin leaves the bindings active until it is completely popped.
                // Destroying it now because popping it could take time and there is a risk
                // of exceptions being raised by disabled binding contexts in the mean time
                if (deferred)
                {
                    _deferredViewModelList.AddRange(autoDisposableHistories);
                }
                else
                {
                    // Example: a deferred pop of A leaves [A] in the list; a later non-deferred
                    // pop of B disposes B, then A, and empties the list.
                    foreach (INavigableViewModel deferredViewModel in autoDisposableHistories
                        .Concat(_deferredViewModelList))
                    {
                        deferredViewModel.Dispose();
                    }
                    _deferredViewModelList.Clear();
                }
            }
        }

        /// <summary>
        /// Pairs a view model with whether this service may dispose it when it leaves the history.
        /// </summary>
        private class ViewModelHistory
        {
            public ViewModelHistory(INavigableViewModel viewModel, bool autoDispose)
            {
                ViewModel = viewModel;
                AutoDispose = autoDispose;
            }

            public INavigableViewModel ViewModel { get; private set; }

            public bool AutoDispose { get; private set; }
        }
    }
}
