/*
 * Keeps an in-view-model navigation stack in a DynamicData source list, mirrored on the
 * main-thread scheduler into a read-only collection of view models, while modals go to the
 * navigation service. Navigate replaces the stack, push appends, and pop removes the top entry.
 * Each returns a task that completes when a matching Pushed or Popped event arrives through
 * NavigationEventObserver. Entries flagged for auto-dispose have their view model disposed when
 * cleared, replaced, popped or when this component is disposed. Modals are tracked only by weak
 * references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.ViewModel.Common.LocalNavigation;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Common.LocalNavigation
{
    public class LocalNavigationComponentWithNavigationService : ILocalNavigationComponentWithNavigationService
    {
        /// <summary>
        /// Pairs a view model with whether this component disposes it. As a struct it compares by
        /// value, which Remove relies on.
        /// </summary>
        private struct NavigationWrapper
        {
            public INavigableViewModel ViewModel { get; set; }
            public bool AutoDisposeViewModel { get; set; }
        }

        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly INavigationService _navigationService;

        private readonly SourceList<NavigationWrapper> _navigationSourceList;
        /// <summary>
        /// Assigned by Bind in the constructor and updated only after the main-thread scheduler
        /// runs each change, so it can briefly lag the source list.
        /// </summary>
        private ReadOnlyObservableCollection<INavigableViewModel> _navigationStack;

        private readonly CompositeDisposable _disposables;
        /// <summary>
        /// Weak references keep tracking from holding modal view models alive. Entries are pushed
        /// when presenting and cleared only on Dispose.
        /// </summary>
        private readonly Stack<WeakReference<INavigableViewModel>> _modalStack;

        private ISubject<NavigationEvent> _navigationEventSubject;

        private readonly ReactiveCommand<Unit, Unit> _clearNavigationStackCommand;

        private bool _disposedValue;

        public LocalNavigationComponentWithNavigationService(ILogger logger, ISchedulerProvider schedulerProvider, INavigationService navigationService)
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            navigationService.AssertNotNull(nameof(navigationService));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _navigationService = navigationService;

            _disposables = new CompositeDisposable();
            _modalStack = new Stack<WeakReference<INavigableViewModel>>();

            _navigationSourceList = new SourceList<NavigationWrapper>().DisposeWith(_disposables);

            _navigationEventSubject = new Subject<NavigationEvent>();

            // Projects each wrapper to its view model and binds the result. Subscribe starts the
            // pipeline, and the subscription lives until Dispose.
            _navigationSourceList
               .Connect()
               .ObserveOn(schedulerProvider.MainThreadScheduler)
               .Transform(w => w.ViewModel)
               .Bind(out _navigationStack)
               .Subscribe()
               .DisposeWith(_disposables);

            // Owned view models are disposed while the list still holds them, then the list is
            // cleared. No navigation event is awaited.
            _clearNavigationStackCommand = ReactiveCommand.Create(() =>
            {
                _logger.Debug("Clearing Navigation Stack...");

                DisposeManyNavigationWrapper(_navigationSourceList.Items);

                _navigationSourceList.Clear();
            });
        }

        public ReadOnlyObservableCollection<INavigableViewModel> NavigationStack => _navigationStack;

        public ReactiveCommand<Unit, Unit> ClearNavigationStackCommand => _clearNavigationStackCommand;

        public IObservable<NavigationEvent> NavigationEvents => _navigationEventSubject.AsObservable();
        /// <summary>
        /// Outside code reports Pushed and Popped events here, and the async navigation methods
        /// wait on them.
        /// </summary>
        public IObserver<NavigationEvent> NavigationEventObserver => _navigationEventSubject.AsObserver();

        /// <summary>
        /// The factory runs immediately, before logging or any stack change.
        /// </summary>
        public Task NavigateToAsync<TViewModel>(Func<TViewModel> viewModelFactory, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            return NavigateToAsync(viewModelFactory(), autoDisposeViewModel);
        }

        public Task NavigateToAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            _logger.Debug("NavigateToAsync - " + viewModel?.GetType().Name);

            // Owned view models of the current stack are disposed first. Clear and Add then run in
            // one Edit, so the binding sees a single change set.
            DisposeManyNavigationWrapper(_navigationSourceList.Items);

            _navigationSourceList.Edit(l =>
            {
                l.Clear();

                l.Add(new NavigationWrapper
                {
                    ViewModel = viewModel,
                    AutoDisposeViewModel = autoDisposeViewModel,
                });
            });

            // Completes on the first Pushed event whose weak target is still alive and equals this
            // view model. The subject does not replay, so events sent before this subscription are
            // not seen.
            return _navigationEventSubject
               .FirstAsync(o => o.NavigationAction == NavigationAction.Pushed && o.WeakNavigableViewModel.TryGetTarget(out var vm) && vm.Equals(viewModel)).ToTask();
        }

        public Task PresentModalAsync<TViewModel>(Func<TViewModel> viewModelFactory, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            _logger.Debug("PresentModalAsync");

            // The factory runs inside the service's call, and its view model is recorded on the
            // modal stack only when the service invokes it.
            return _navigationService.PresentModalAsync(() =>
            {
                var vm = viewModelFactory();

                _modalStack.Push(new WeakReference<INavigableViewModel>(vm));

                return vm;
            }, autoDisposeViewModel);
        }

        public Task PresentModalAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            _logger.Debug("PresentModalAsync");

            // Recorded before the service is asked to present it.
            _modalStack.Push(new WeakReference<INavigableViewModel>(viewModel));

            return _navigationService.PresentModalAsync(viewModel, autoDisposeViewModel);
        }

        public Task PushToNavigationStackAsync<TViewModel>(Func<TViewModel> viewModelFactory, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            return PushToNavigationStackAsync(viewModelFactory(), autoDisposeViewModel);
        }

        /// <summary>
        /// Appends without disposing anything already on the stack.
        /// </summary>
        public Task PushToNavigationStackAsync<TViewModel>(TViewModel viewModel, bool autoDisposeViewModel = true) where TViewModel : INavigableViewModel
        {
            _logger.Debug("PushToNavigationStackAsync - " + viewModel?.GetType().Name);

            var isModal = _modalStack.Any();

            _navigationSourceList.Edit(l =>
            {
                l.Add(new NavigationWrapper
                {
                    ViewModel = viewModel,
                    AutoDisposeViewModel = autoDisposeViewModel,
                });
            });

            return _navigationEventSubject
               .FirstAsync(o => o.NavigationAction == NavigationAction.Pushed && o.WeakNavigableViewModel.TryGetTarget(out var vm) && vm.Equals(viewModel)).ToTask();
        }

        public Task PopNavigationStackAsync(INavigableViewModel viewModel, bool deferredViewModelDispose = false)
        {
            _logger.Debug("PopNavigationStackAsync - " + viewModel?.GetType().Name);

            var isModal = _modalStack.Any();
            // On an empty list this yields a default wrapper with a null view model and a false
            // flag, so nothing is disposed.
            var lastItem = _navigationSourceList.Items.LastOrDefault();

            // The top entry is disposed and removed whatever viewModel is passed. The argument is
            // only used to match the Popped event.
            DisposeManyNavigationWrapper(new[] { lastItem });

            _navigationSourceList.Edit(l =>
            {
                // Struct equality compares both the view model and the flag, and Remove takes out
                // the first equal entry.
                l.Remove(lastItem);
            });

            return _navigationEventSubject
               .FirstAsync(o => o.NavigationAction == NavigationAction.Popped && o.WeakNavigableViewModel.TryGetTarget(out var vm) && vm.Equals(viewModel)).ToTask();
        }

        public Task PopNavigationStackAsync(bool deferredViewModelDispose = false)
        {
            _logger.Debug("PopNavigationStackAsync");

            var isModal = _modalStack.Any();
            var lastItem = _navigationSourceList.Items.LastOrDefault();

            DisposeManyNavigationWrapper(new[] { lastItem });

            _navigationSourceList.Edit(l =>
            {
                l.Remove(lastItem);
            });

            // Unlike the overload above, this completes on the next Popped event for any view
            // model.
            return _navigationEventSubject
                .FirstAsync(o => o.NavigationAction == NavigationAction.Popped)
                .ToTask();
        }

        /// <summary>
        /// Managed cleanup happens only when called from Dispose: the pipeline and source list end,
        /// owned view models in the list are disposed, and modal tracking is dropped.
        /// _disposedValue makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _disposables.Dispose();

                    DisposeManyNavigationWrapper(_navigationSourceList.Items);

                    _modalStack.Clear();
                }

                _disposedValue = true;
            }
        }

        /// <summary>
        /// Passes false so finalization touches no managed objects, since they may already be
        /// finalized.
        /// </summary>
        ~LocalNavigationComponentWithNavigationService()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #region Private methods

        /// <summary>
        /// Disposes only view models whose wrapper has the flag set. Wrappers stay in the list, so
        /// callers remove them afterward.
        /// </summary>
        private void DisposeManyNavigationWrapper(IEnumerable<NavigationWrapper> wrappers)
        {
            foreach (var w in wrappers.Where(x => x.AutoDisposeViewModel))
            {
                w.ViewModel.Dispose();
            }
        }

        #endregion
    }
}
