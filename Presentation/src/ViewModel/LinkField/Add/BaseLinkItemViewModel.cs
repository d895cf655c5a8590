/*
 * Lets a user pick a set of items to link and then commit them, with each item keyed by an ID that
 * the subclass supplies. The selection lives in a keyed cache that ToggleItemSelectionCommand adds
 * to or removes from. That cache feeds a read-only collection bound on the main thread, a replayed
 * set of selected IDs, and, after first activation, the subclass's selected and deselected hooks.
 * DoneCommand hands the current selection to the subclass's LinkItemsAsync and then pops this view
 * model, while BackCommand pops without linking.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using ReactiveUI;
using NavigationService = ApplicationService.Contract.Navigation.INavigationService;
using NavigableViewModel = ApplicationService.Contract.Navigation.INavigableViewModel;

namespace Presentation.ViewModel.LinkField.Add
{
    public abstract class BaseLinkItemViewModel<TItemViewModel> : ActivableBaseViewModel
    {
        private readonly LinkFieldWrapper _linkFieldWrapper;
        private readonly NavigationService _navigationService;

        private readonly ISubject<HashSet<string>>
            _currentlySelectedItemsIdsSubject;

        private readonly ReactiveCommand<TItemViewModel, Unit> _toggleItemSelectionCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _doneCommand;

        private readonly ReadOnlyObservableCollection<TItemViewModel> _readOnlySelectedItems;
        private readonly SourceCache<TItemViewModel, string> _selectedItemsSourceCache;

        /// <summary>
        /// The returned ID is the cache key, so two items with the same ID count as one selection
        /// and toggling either one affects both.
        /// </summary>
        protected abstract string GetId(TItemViewModel item);
        protected abstract Task LinkItemsAsync(IEnumerable<TItemViewModel> items);
        protected abstract void OnItemSelected(TItemViewModel item);
        protected abstract void OnItemDeselected(TItemViewModel item);

        public BaseLinkItemViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            NavigationService navigationService,
            LinkFieldWrapper linkFieldWrapper
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            linkFieldWrapper.AssertNotNull(nameof(linkFieldWrapper));
            _navigationService = navigationService;
            _linkFieldWrapper = linkFieldWrapper;

            // The key selector is the subclass's GetId, which the cache calls each time an item is
            // added or looked up.
            _selectedItemsSourceCache = new SourceCache<TItemViewModel, string>(GetId);

            // A replay size of one means a late subscriber immediately gets the latest ID set
            // rather than waiting for the next change.
            _currentlySelectedItemsIdsSubject = new ReplaySubject<HashSet<string>>(1);

            // StartWithEmpty makes an empty set go out before any selection exists. Each change
            // then rebuilds the whole set from the cache keys.
            _selectedItemsSourceCache
                .Connect()
                .StartWithEmpty()
                .Select(_ => new HashSet<string>(_selectedItemsSourceCache.Keys))
                .Subscribe(_currentlySelectedItemsIdsSubject)
                .DisposeWith(Disposables);
            
            // Binding is marshalled to the main thread so the collection the UI reads only changes
            // there.
            _selectedItemsSourceCache
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlySelectedItems)
                .Subscribe()
                .DisposeWith(Disposables);

            _toggleItemSelectionCommand = ReactiveCommand
                .Create<TItemViewModel>(ToggleItemSelection)
                .HandleException(this);

            _backCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Back");
                    await _navigationService.PopNavigationStackAsync(false);
                })
                .HandleException(this);

            // Done starts disabled and stays disabled until the view model is first activated.
            // After that it is enabled only while at least one item is selected.
            var doneCommandCanExecute = this.DeferObservableSubscriptionToFirstActivation(
                () => _selectedItemsSourceCache
                    .CountChanged
                    .Select(c => c > 0),
                initialValue: false,
                SchedulerProvider.MainThreadScheduler);

            _doneCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Done");
                    // The selection is copied before any awaiting, so LinkItemsAsync gets a fixed
                    // list even if toggles happen meanwhile.
                    var selectedItems = _selectedItemsSourceCache.Items.ToList();
                    await LinkItemsAsync(selectedItems);
                    // The view model is popped only after linking completes. If LinkItemsAsync
                    // throws, this line is skipped and the view stays open.
                    await _navigationService.PopNavigationStackAsync(this, false);
                }, doneCommandCanExecute)
                .HandleException(this);
        }

        public ReadOnlyObservableCollection<TItemViewModel> SelectedItems
            => _readOnlySelectedItems;

        public ReactiveCommand<TItemViewModel, Unit> ToggleItemSelectionCommand
            => _toggleItemSelectionCommand;

        public ReactiveCommand<Unit, Unit> BackCommand
            => _backCommand;

        public ReactiveCommand<Unit, Unit> DoneCommand
            => _doneCommand;

        protected NavigationService NavigationService
            => _navigationService;

        protected LinkFieldWrapper LinkFieldWrapper
            => _linkFieldWrapper;

        protected SourceCache<TItemViewModel, string> SelectedItemsSourceCache
            => _selectedItemsSourceCache;

        protected ISubject<HashSet<string>> CurrentlySelectedItemsIdsSubject
            => _currentlySelectedItemsIdsSubject;

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();
            
            // Connect first replays the items already in the cache, so selections made before
            // activation still reach OnItemSelected. The hooks run on the task pool scheduler, not
            // the main thread.
            SelectedItemsSourceCache
                .Connect()
                .ObserveOn(SchedulerProvider.TaskPoolScheduler)
                .OnItemAdded(OnItemSelected)
                .OnItemRemoved(OnItemDeselected)
                .Subscribe()
                .DisposeWith(Disposables);
        }

        private void ToggleItemSelection(TItemViewModel itemVm)
        {
            // A null argument is ignored, since GetId could not produce a key for it.
            if (itemVm == null) return;
            EventTracker.UserEvent("Toggle item selection");

            // For example, toggling item A on an empty selection adds it, giving {A}. Toggling A
            // again finds its key and removes it, which empties the selection and disables Done.
            if (_selectedItemsSourceCache.Lookup(GetId(itemVm)).HasValue)
            {
                EventTracker.UserEvent("Remove selected item");
                _selectedItemsSourceCache.RemoveKey(GetId(itemVm));
            }
            else
            {
                EventTracker.UserEvent("Add selected item");
                _selectedItemsSourceCache.AddOrUpdate(itemVm);
            }
        }
    }
}
