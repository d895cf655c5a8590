/*
 * Lets the user pick existing processes to link into a link field, with an optional subcategory
 * narrowing both the search and the titles. The constructor creates a
 * ProcessUnifiedSearchViewModel and passes this object to it as its delegate. PerformSearchAsync
 * takes a filter, adds a filter that excludes processes already in the field's history and the
 * form's parent process, runs the search, and binds the wrapped results to Processes on the main
 * thread. Selections live in the base class's SelectedItemsSourceCache, which drives the
 * selected-count title and whether deselect-all is enabled. The first activation with no results
 * yet runs the search's ApplyFiltersCommand so a list appears at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Extension;
using Common.Query;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.Extension.Entity.Process;
using Presentation.Implementation.Business.Search;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.UnifiedSearch;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;

using static Common.Reactive.Extensions.IObservableExtensions;
using NavigationService = ApplicationService.Contract.Navigation.INavigationService;

namespace Presentation.ViewModel.LinkField.Add
{
    public class LinkExistingProcessViewModel
        : BaseLinkItemViewModel<ProcessSummaryViewModel>,
          IProcessUnifiedSearchViewModelDelegate
    {
        /// <summary>
        /// Subcategory narrows the search and is shown in the titles, and AllowLinkingNewItems sets
        /// whether the add-new command can run. Default() means no subcategory with new items
        /// allowed, whereas default(LinkingOptions) has a null subcategory and AllowLinkingNewItems
        /// false.
        /// </summary>
        public readonly struct LinkingOptions
        {
            public ISubcategory? Subcategory { get; }

            private LinkingOptions(ISubcategory? subcategory, bool allowLinkingNewItems)
            {
                Subcategory = subcategory;
                AllowLinkingNewItems = allowLinkingNewItems;
            }

            public static LinkingOptions Default()
            {
                return From(null, true);
            }

            public static LinkingOptions From(ISubcategory? subcategory = null, bool allowLinkingNewItems = true)
            {
                return new LinkingOptions(subcategory, allowLinkingNewItems);
            }

            public bool AllowLinkingNewItems { get; }
        }

        private readonly IProcessSearchService _processSearchService;
        private readonly ILinkItemSelectedListener<IProcess> _linkItemSelectedListener;
        private readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _filterBuilderFactory;
        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;
        private readonly Func<ProcessSummaryViewModel, IObservable<bool>, SelectableItemViewModelWrapper<ProcessSummaryViewModel>> _selectableItemViewModelWrapperFactory;
        private readonly Func<ISubcategory?, IProcessUnifiedSearchViewModelDelegate?, ProcessUnifiedSearchViewModel> _processUnifiedSearchViewModelFactory;
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;
        private readonly LinkingOptions _options;

        public ProcessUnifiedSearchViewModel ProcessUnifiedSearchViewModel { get; }

        /// <summary>
        /// Lazily filled by TryGetParentProcessId. Only a non-empty value skips later lookups.
        /// </summary>
        private string? _parentProcessId;

        public LinkExistingProcessViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            NavigationService navigationService,
            LinkFieldWrapper linkFieldWrapper,
            IProcessSearchService processSearchService,
            Func<ISearchWithFieldFilterBuilder<IProcess>> filterBuilderFactory,
            ILinkItemSelectedListener<IProcess> linkItemSelectedListener,
            Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            Func<ProcessSummaryViewModel, IObservable<bool>, SelectableItemViewModelWrapper<ProcessSummaryViewModel>> selectableItemViewModelWrapperFactory,
            Func<ISubcategory?, IProcessUnifiedSearchViewModelDelegate?, ProcessUnifiedSearchViewModel> processUnifiedSearchViewModelFactory,
            ILinkFieldService<LinkFieldWrapper> linkFieldService,
            LinkingOptions? options = null
        ) : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, linkFieldWrapper)
        {
            _processSearchService = processSearchService.AssertNotNull(nameof(processSearchService));
            _filterBuilderFactory = filterBuilderFactory.AssertNotNull(nameof(filterBuilderFactory));
            _linkItemSelectedListener = linkItemSelectedListener.AssertNotNull(nameof(linkItemSelectedListener));
            _processSummaryViewModelFactory = processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            _selectableItemViewModelWrapperFactory = selectableItemViewModelWrapperFactory.AssertNotNull(nameof(selectableItemViewModelWrapperFactory));
            _processUnifiedSearchViewModelFactory = processUnifiedSearchViewModelFactory.AssertNotNull(nameof(processUnifiedSearchViewModelFactory));
            _linkFieldService = linkFieldService.AssertNotNull(nameof(linkFieldService));
            // A null argument falls back to Default(), so _options always holds a value.
            _options = options ?? LinkingOptions.Default();

            // The search view model gets the subcategory and this object as its delegate, and it
            // is disposed along with this view model.
            ProcessUnifiedSearchViewModel = _processUnifiedSearchViewModelFactory(_options.Subcategory, this)
                .DisposeWith(Disposables);

            // With a subcategory, the title format receives the subcategory's Title. Otherwise a
            // fixed title is used.
            Title = (_options.Subcategory is { } subcategory)
                ? string.Format(Strings.LinkFieldLinkExistingProcessWithSubcategoryViewTitle, subcategory.Title)
                : Strings.LinkFieldLinkExistingProcessViewTitle;

            // StartWithEmpty makes the title appear once before any selection change. The count is
            // read from the cache, not from the changeset. With a subcategory, one format is used
            // for every count. Otherwise more than one item picks the plural form, and 0 or 1
            // picks the singular form.
            SelectedItemsSourceCache.Connect()
                .StartWithEmpty()
                .Select(_ => {
                    var itemCount = SelectedItemsSourceCache.Count;
                    return string.Format(
                        _options.Subcategory is not null
                            ? Strings.LinkFieldLinkExistingProcessWithSubcategorySelectedCountMessage
                            : itemCount > 1
                                ? Strings.LinkFieldLinkExistingProcessSelectedCountPluralFormMessage
                                : Strings.LinkFieldLinkExistingProcessSelectedCountSingularFormMessage,
                        itemCount,
                        _options.Subcategory?.Title
                    );
                })
                .BindTo(this, t => t.SelectedCountTitle, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            // Adds the view model of every currently listed result to the selection cache.
            // AddOrUpdate replaces entries with the same key, so processes that are already
            // selected are not duplicated.
            _selectAllProcessesCommand = ReactiveCommand.Create(
                execute: () => {
                    EventTracker.UserEvent("Select all processes");
                    SelectedItemsSourceCache.Edit(l => l.AddOrUpdate(Processes.Select(w => w.ViewModel)));
                }
            ).HandleException(this);

            _deselectAllProcessesCommand = ReactiveCommand.Create(
                execute: () => {
                    EventTracker.UserEvent("Deselect all processes");
                    SelectedItemsSourceCache.Edit(l => l.Clear());
                },
                canExecute: SelectedItemsSourceCache.CountChanged.StartWith(SelectedItemsSourceCache.Count).Select(c => c > 0)
            ).HandleException(this);

            // Pops this page before starting the new-item linking flow, which keeps the same
            // subcategory and uses NewItems mode.
            _linkNewItemCommand = ReactiveCommand.CreateFromTask(
                execute: async () => {
                    EventTracker.UserEvent("Add process from plan viewer");
                    await NavigationService.PopNavigationStackAsync();
                    await _linkFieldService.LinkItemToFieldAsync(LinkFieldWrapper,
                        LinkFieldItemLinkingOptions.From(
                            subcategory: _options.Subcategory,
                            linkItemMode: LinkItemMode.NewItems
                        )
                    );
                },
                canExecute: Observable.Return(_options.AllowLinkingNewItems)
            ).HandleException(this);
        }

        private readonly ReactiveCommand<Unit, Unit> _selectAllProcessesCommand;
        public ReactiveCommand<Unit, Unit> SelectAllProcessesCommand => _selectAllProcessesCommand;

        private readonly ReactiveCommand<Unit, Unit> _deselectAllProcessesCommand;
        public ReactiveCommand<Unit, Unit> DeselectAllProcessesCommand => _deselectAllProcessesCommand;

        private readonly ReactiveCommand<Unit, Unit> _linkNewItemCommand;
        /// <summary>
        /// The public name differs from the backing field, so bindings must use
        /// AddProcessFromPlanViewerCommand.
        /// </summary>
        public ReactiveCommand<Unit, Unit> AddProcessFromPlanViewerCommand => _linkNewItemCommand;

        [Reactive]
        public string? Title { get; private set; }

        [Reactive]
        public string? ResultTitle { get; private set; }

        [Reactive]
        public IReadOnlyList<SelectableItemViewModelWrapper<ProcessSummaryViewModel>>? Processes { get; private set; }

        [Reactive]
        public string? SelectedCountTitle { get; private set; }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Searches only while no results exist, so reactivating after a search keeps the
            // current list instead of searching again.
            if (Processes is null) {
                Observable.Return(Unit.Default)
                    .InvokeCommand(this, t => t.ProcessUnifiedSearchViewModel.ApplyFiltersCommand);
            }

            // A null Processes counts as 0. The singular/plural choice matches SelectedCountTitle,
            // and the binding lasts for this activation only.
            this.WhenAnyValue(x => x.Processes)
                .Select(processes => {
                    var itemCount = (processes is object) ? processes.Count : 0;
                    return string.Format(
                        _options.Subcategory is not null
                            ? Strings.LinkFieldLinkExistingProcessWithSubcategoryResultCountMessage
                            : itemCount > 1
                                ? Strings.LinkFieldLinkExistingProcessResultCountPluralFormMessage
                                : Strings.LinkFieldLinkExistingProcessResultCountSingularFormMessage,
                        itemCount,
                        _options.Subcategory?.Title
                    );
                })
                .BindTo(this, t => t.ResultTitle, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        public async Task PerformSearchAsync(ISearchWithFieldFilter<IProcess> filter)
        {
            // FirstOrDefaultAsync takes the history's first value. If the history completes
            // without one, null leaves the exclusion list empty.
            ILinkFieldHistory? fieldHistoryItem = await LinkFieldWrapper.HistoryObservable.FirstOrDefaultAsync();
            IEnumerable<string> alreadyLinkedProcessIds = fieldHistoryItem?.Meta.ProcessIds ?? Enumerable.Empty<string>();

            // Runs on the task pool because TryGetParentProcessId may block while it searches for
            // the parent process.
            var alreadyLinkedFilter = await Task.Run(() => FilterOutAlreadyLinkedItems(alreadyLinkedProcessIds));
            // The composite combines the caller's filter with the exclusion filter, so results
            // must satisfy both.
            IReadOnlyList<IProcessAggregate> processAggregates = await _processSearchService.SearchProcessesAsync(
                new SearchWithFieldFilterComposite<IProcess>(filter, alreadyLinkedFilter)
            );

            // Each result is wrapped with a summary view model and a stream that is true while the
            // selected-ids set contains its process id. This lets the row show its selected state
            // as selections change. The binding targets the main thread because this method may
            // resume on a pool thread.
            Observable.Return(
                processAggregates.ToReadOnlyLazyConvertedList(x =>
                    _selectableItemViewModelWrapperFactory(
                        _processSummaryViewModelFactory(x.ToProcessContext()),
                        CurrentlySelectedItemsIdsSubject.Select(h => h.Contains(x.Process.Id))
                    )
                )
            ).BindTo(this, t => t.Processes, SchedulerProvider.MainThreadScheduler);
        }

        /// <summary>
        /// Builds one attribute predicate that ANDs together a non-null Id, not the parent process,
        /// and not each linked id. For example, ids ["a","b"] with parent "p" give Id != null
        /// &amp;&amp; Id != "p" &amp;&amp; Id != "a" &amp;&amp; Id != "b". With no ids and no
        /// parent, only the non-null checks remain.
        /// </summary>
        private ISearchWithFieldFilter<IProcess> FilterOutAlreadyLinkedItems(IEnumerable<string> ids)
        {
            var builder = _filterBuilderFactory();

            var alreadyLinkedEntitiesFilter = PredicateBuilder.True<IProcess>();

            alreadyLinkedEntitiesFilter = alreadyLinkedEntitiesFilter.And(i => i.Id != null);

            if (TryGetParentProcessId(out var parentProcessId)) {
                alreadyLinkedEntitiesFilter = alreadyLinkedEntitiesFilter.And(i => i.Id != parentProcessId);
            }
            else {
                alreadyLinkedEntitiesFilter = alreadyLinkedEntitiesFilter.And(i => i.Id != null);
            }

            foreach (var id in ids) {
                // Each foreach iteration has its own id variable, so every lambda compares against
                // a different id rather than the last one.
                alreadyLinkedEntitiesFilter = alreadyLinkedEntitiesFilter.And(i => i.Id != id);
            }

            builder.AddAttributeFilter(alreadyLinkedEntitiesFilter);

            return builder.Build();
        }

        /// <summary>
        /// Yields an empty string when the context or process is missing.
        /// </summary>
        protected override string GetId(ProcessSummaryViewModel item) =>
            item.Context?.Process?.Id ?? string.Empty;

        /// <summary>
        /// Hands the Process of each selected summary to the field's controller to be linked.
        /// </summary>
        protected override Task LinkItemsAsync(IEnumerable<ProcessSummaryViewModel> items) =>
            LinkFieldWrapper.LinkFieldController.LinkProcessesAsync(items.Select(x => x.Context.Process));

        /// <summary>
        /// Forwards the underlying process, which may be null when the context is missing.
        /// </summary>
        protected override void OnItemSelected(ProcessSummaryViewModel item) =>
            _linkItemSelectedListener.OnItemSelected(item.Context?.Process);

        protected override void OnItemDeselected(ProcessSummaryViewModel item) =>
            _linkItemSelectedListener.OnItemDeselected(item.Context?.Process);

        /// <summary>
        /// Only a form parent can have an owning process. Any other parent returns false with an
        /// empty id. For a form, the method searches for processes linked to that form and takes
        /// the first result's Id.
        /// </summary>
        private bool TryGetParentProcessId(out string parentProcessId)
        {
            if (LinkFieldWrapper.ParentEntity is not IForm form)
            {
                parentProcessId = string.Empty;
                return false;
            }

            // Serves the cached id after the first successful lookup.
            if (!string.IsNullOrEmpty(_parentProcessId))
            {
                parentProcessId = _parentProcessId;
                return true;
            }

            var builder = _filterBuilderFactory();

            var formId = form.Id;
            // formId is copied to a local so the expression compares against a fixed value.
            builder.AddLinkedEntityAttributeFilter<IForm>(f => f.Id == formId);

            var filter = builder.Build();

            // Blocks the calling thread until the parent-process search completes; this runs
            // inside FilterOutAlreadyLinkedItems, which PerformSearchAsync calls on the task pool,
            // so the UI thread does not wait. Only a non-empty id is cached, so a form with no
            // owning process repeats this lookup on every search.
            _parentProcessId = _processSearchService.SearchProcessesAsync(filter)
                .GetAwaiter()
                .GetResult()
                .FirstOrDefault()?.Id;

            parentProcessId = _parentProcessId;

            // False when the search found no process or the first result had an empty Id.
            return !string.IsNullOrEmpty(parentProcessId);
        }
    }
}
