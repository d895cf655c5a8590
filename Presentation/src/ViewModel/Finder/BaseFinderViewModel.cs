/*
 * Base for screens that run a search through a unified search view model and list what it finds.
 * The constructor sets up three commands. Display settings is enabled only while Results holds at
 * least one item. Add item is gated by the options and the item service, and it reruns the search
 * after a successful add. Back pops the navigation stack. Activation sets the title, starts the
 * first search and keeps ResultTitle in step with Results, while subclasses publish each search
 * through ShowResults.
 */
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.UnifiedSearch;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Presentation.ViewModel.Finder
{
    /// <summary>
    /// TItem is the row type held in Results; TUnifiedSearchViewModel supplies the
    /// ApplyFiltersCommand that every search here is started through.
    /// </summary>
    public abstract class BaseFinderViewModel<TItem, TUnifiedSearchViewModel> : ActivableBaseViewModel
        where TUnifiedSearchViewModel : BaseUnifiedSearchViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IItemService _itemService;
        private readonly FinderOptions _options;
        /// <summary>
        /// Holds the disposables of the currently shown results; assigning a new value disposes the
        /// one it replaces, and the holder itself is disposed with the view model.
        /// </summary>
        private readonly SerialDisposable _searchSerialDisposable;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _showDisplaySettingsCommand;
        private readonly ReactiveCommand<Unit, Unit> _addItemCommand;

        [Reactive] public string Title { get; private set; }
        [Reactive] public string ResultTitle { get; private set; }
        /// <summary>
        /// Null until the first search publishes results, and WhenActivated relies on that null to
        /// decide whether to start a search.
        /// </summary>
        [Reactive] public IReadOnlyList<TItem> Results { get; protected set; }

        /// <summary>
        /// The subclass must assign this before activation, because activation, the add command and
        /// SearchAgainOnDelete all read its ApplyFiltersCommand.
        /// </summary>
        public TUnifiedSearchViewModel UnifiedSearchViewModel { get; protected set; }
        public ReactiveCommand<Unit, Unit> ShowDisplaySettingsCommand => _showDisplaySettingsCommand;
        public ReactiveCommand<Unit, Unit> AddItemCommand => _addItemCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        protected INavigationService NavigationService => _navigationService;
        protected SerialDisposable SearchSerialDisposable => _searchSerialDisposable;

        internal FinderOptions Options => _options;

        protected BaseFinderViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemService itemService,
            FinderOptions? options = null) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            itemService.AssertNotNull(nameof(itemService));

            _navigationService = navigationService;
            _itemService = itemService;
            _options = options ?? FinderOptions.Default();
            _searchSerialDisposable = new SerialDisposable().DisposeWith(Disposables);

            // Subscribed only on first activation, so the command reads false until then;
            // afterwards null or 0 results disable it and, say, 3 results enable it.
            IObservable<bool> canShowDisplaySettings = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                return this
                    .WhenAnyValue(x => x.Results)
                    .Select(r => r != null && r.Count > 0);
            }, false, SchedulerProvider.MainThreadScheduler);

            _showDisplaySettingsCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Show display settings");

                return ShowDisplaySettingsAsync();
            }, canShowDisplaySettings);

            IObservable<bool> canAddItem = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                // When the options forbid adding, the command stays disabled for good without
                // asking the item service.
                if (!_options.AllowAddingItems)
                    return Observable.Return(false);

                // The availability check here and the add below are built from the same
                // subcategory.
                return _itemService.ObserveCanAddItem(new AddItemOptions.Builder
                {
                    Subcategory = _options.Subcategory
                }.Build());
            }, false, SchedulerProvider.MainThreadScheduler);

            _addItemCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Add item");

                var itemContexts = await _itemService.AddItemsAsync(new AddItemOptions.Builder
                {
                    Subcategory = _options.Subcategory
                }.Build());

                // A null or empty list skips the refresh; any added item reruns the search so the
                // new rows can reach Results.
                if (itemContexts?.Any() == true)
                {
                    await this.UnifiedSearchViewModel.ApplyFiltersCommand.Execute();
                }
            }, canAddItem).HandleException(this);

            // Back has no can-execute observable, so it is always enabled.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");

                return _navigationService.PopNavigationStackAsync(false);
            });
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Base activation runs before this screen's own search and bindings.
            base.WhenActivated(disposables);

            // Results stay null until a search first completes, so only the first activation
            // triggers a search, and returning to the screen keeps earlier results. The search waits
            // until the command can run: that first reaches it through the main-thread scheduler,
            // often after this activation (a search asked for before then was dropped).
            if (Results == null)
                UnifiedSearchViewModel.ApplyFiltersCommand.CanExecute.FirstAsync(c => c).Select(_ => Unit.Default)
                    .InvokeCommand(this, t => t.UnifiedSearchViewModel.ApplyFiltersCommand).DisposeWith(disposables);

            // Recomputed on every activation, not only the first.
            Title = GetTitle();

            // A null Results is formatted as 0, so FormatResultTitle always receives a count, for
            // example 0 before the first search completes.
            this.WhenAnyValue(x => x.Results)
                .Select(items => FormatResultTitle(items?.Count ?? 0))
                .BindTo(this, t => t.ResultTitle, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// An item deleted from the detail opened from the results leaves them: the search runs again,
        /// as after an add, each time the detail reports a delete.
        /// </summary>
        protected void SearchAgainOnDelete(IObservable<bool> deleted) =>
            deleted.Where(d => d)
                   .SelectMany(_ => UnifiedSearchViewModel.ApplyFiltersCommand.Execute())
                   .Subscribe()
                   .DisposeWith(Disposables);

        /// <summary>
        /// A search's results replace the shown ones on the main thread; the previous search's item view
        /// models (held by the serial disposable) are disposed then, once their rows are replaced (until
        /// then they can be tapped).
        /// </summary>
        protected void ShowResults(IReadOnlyList<TItem> results, IDisposable resultDisposables) =>
            Observable.Return(results)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(r =>
                {
                    Results = r;
                    SearchSerialDisposable.Disposable = resultDisposables;
                });

        /// <summary>
        /// Called on each activation to fill Title.
        /// </summary>
        protected abstract string GetTitle();
        /// <summary>
        /// Receives 0 while Results is still null.
        /// </summary>
        protected abstract string FormatResultTitle(int resultCount);
        /// <summary>
        /// Reached only through ShowDisplaySettingsCommand, which is enabled only while Results is
        /// non-empty.
        /// </summary>
        protected abstract Task ShowDisplaySettingsAsync();
    }
}
