/*
 * Shows a screen for choosing existing issues to link to a link field, optionally limited to one
 * subcategory. The embedded unified search view model runs the user's filters and calls back into
 * PerformSearchAsync through the delegate interface. That method adds a filter that excludes the
 * parent issue and issues already linked, then publishes the results in Issues as selectable
 * wrappers. Selection lives in the base class's SelectedItemsSourceCache: the select-all and
 * deselect-all commands edit it, the selected-count text reads it, and each wrapper's checked
 * state comes from CurrentlySelectedItemsIdsSubject. The first search runs on activation only
 * while Issues is still null, and both count texts are bound on the main thread scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Search;
using Business.Contract.Service.Issue;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.Extension.Entity.Issue;
using Presentation.Implementation.Business.Search;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.UnifiedSearch;
using ReactiveUI;
using ApplicationService.Contract.Navigation;
using Common.Collection;
using Common.Contract.Logger;
using Common.Query;
using EntitySynchronizer.Contract.Entity;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.LinkField.Add
{
    /// <summary>
    /// Acts both as the link-picking view model for issues and as the search delegate that supplies
    /// results to its own IssueUnifiedSearchViewModel.
    /// </summary>
    public class LinkExistingIssueViewModel : BaseLinkItemViewModel<IssueSummaryViewModel>, IIssueUnifiedSearchViewModelDelegate
    {
        private readonly IIssueSearchService _issueSearchService;
        private readonly ILinkItemSelectedListener<IIssue> _linkItemSelectedListener;
        private readonly Func<ISearchWithFieldFilterBuilder<IIssue>> _filterBuilderFactory;
        private readonly Func<IIssueContext, IssueSummaryViewModel> _issueSummaryViewModelFactory;
        private readonly Func<IssueSummaryViewModel, IObservable<bool>, SelectableItemViewModelWrapper<IssueSummaryViewModel>> _selectableItemViewModelWrapperFactory;
        private readonly Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel> _issueUnifiedSearchViewModelFactory;
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;
        /// <summary>
        /// Read-only after construction, so the subcategory and the new-item permission stay fixed
        /// for the life of the view model.
        /// </summary>
        private readonly LinkingOptions _options;
        private readonly ReactiveCommand<Unit, Unit> _selectAllIssuesCommand;
        private readonly ReactiveCommand<Unit, Unit> _deselectAllIssuesCommand;
        private readonly ReactiveCommand<Unit, Unit> _linkNewItemCommand;

        // The IssueUnifiedSearchViewModel needs to be created independently as it requires `this` (the current viewmodel instance), which cannot be resolved
        // during constructor execution. Instead it's being created afterwards as a property.
        public IssueUnifiedSearchViewModel IssueUnifiedSearchViewModel { get; }

        [Reactive] public string Title { get; private set; }

        [Reactive] public string ResultTitle { get; private set; }

        /// <summary>
        /// Stays null until the first search finishes; WhenActivated treats null as meaning no
        /// query has run yet.
        /// </summary>
        [Reactive] public IReadOnlyList<SelectableItemViewModelWrapper<IssueSummaryViewModel>> Issues { get; private set; }

        [Reactive] public string SelectedCountTitle { get; private set; }

        public ReactiveCommand<Unit, Unit> SelectAllIssuesCommand => _selectAllIssuesCommand;

        public ReactiveCommand<Unit, Unit> DeselectAllIssuesCommand => _deselectAllIssuesCommand;

        public ReactiveCommand<Unit, Unit> AddIssueFromPlanViewerCommand => _linkNewItemCommand;

        public LinkExistingIssueViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            LinkFieldWrapper linkFieldWrapper,
            IIssueSearchService issueSearchService,
            Func<ISearchWithFieldFilterBuilder<IIssue>> filterBuilderFactory,
            ILinkItemSelectedListener<IIssue> linkItemSelectedListener,
            Func<IIssueContext, IssueSummaryViewModel> issueSummaryViewModelFactory,
            Func<IssueSummaryViewModel, IObservable<bool>, SelectableItemViewModelWrapper<IssueSummaryViewModel>> selectableItemViewModelWrapperFactory,
            Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel> issueUnifiedSearchViewModelFactory,
            ILinkFieldService<LinkFieldWrapper> linkFieldService,
            LinkingOptions? options = null)
            : base(
                logger: logger,
                schedulerProvider: schedulerProvider,
                eventTracker: eventTracker,
                errorTracker: errorTracker,
                navigationService: navigationService,
                linkFieldWrapper: linkFieldWrapper)
        {
            issueSearchService.AssertNotNull(nameof(issueSearchService));
            linkItemSelectedListener.AssertNotNull(nameof(linkItemSelectedListener));
            filterBuilderFactory.AssertNotNull(nameof(filterBuilderFactory));
            issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            issueUnifiedSearchViewModelFactory.AssertNotNull(nameof(issueUnifiedSearchViewModelFactory));
            selectableItemViewModelWrapperFactory.AssertNotNull(nameof(selectableItemViewModelWrapperFactory));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _issueSearchService = issueSearchService;
            _linkItemSelectedListener = linkItemSelectedListener;
            _filterBuilderFactory = filterBuilderFactory;
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory;
            _selectableItemViewModelWrapperFactory = selectableItemViewModelWrapperFactory;
            _issueUnifiedSearchViewModelFactory = issueUnifiedSearchViewModelFactory;
            _linkFieldService = linkFieldService;
            // A missing options value becomes no subcategory with linking of new items allowed.
            _options = options ?? LinkingOptions.Default();
            
            // Passes this instance as the delegate, so the search view model's filter command ends
            // up in PerformSearchAsync; its lifetime is tied to Disposables.
            IssueUnifiedSearchViewModel = _issueUnifiedSearchViewModelFactory(_options.Subcategory, this).DisposeWith(Disposables);

            Title = _options.Subcategory != null 
                ? string.Format(Strings.LinkFieldLinkExistingIssueWithSubcategoryViewTitle, _options.Subcategory.Title) 
                : Strings.LinkFieldLinkExistingIssueViewTitle;

            // StartWithEmpty emits once before any selection change, so the count text exists from
            // the start rather than appearing after the first click.
            SelectedItemsSourceCache.Connect()
                .StartWithEmpty()
                .Select(_ => {
                    // Reads the cache's current count instead of the change set, so each emission
                    // reflects the full selection.
                    var selectedIssuesCount = SelectedItemsSourceCache.Count;
                    // The subcategory message is used whatever the count; otherwise 0 or 1
                    // selected picks the singular form and 2 or more the plural, e.g. 0 gives the
                    // singular text.
                    var text =
                        _options.Subcategory != null
                            ? Strings.LinkFieldLinkExistingIssueWithSubcategorySelectedCountMessage
                            : selectedIssuesCount > 1
                                ? Strings.LinkFieldLinkExistingIssueSelectedCountPluralFormMessage
                                : Strings.LinkFieldLinkExistingIssueSelectedCountSingularFormMessage;

                    // The subcategory title is passed as the second format argument and is null
                    // when there is no subcategory.
                    return string.Format(text, selectedIssuesCount, _options.Subcategory?.Title);
                })
                .BindTo(this, t => t.SelectedCountTitle, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);
            
            _selectAllIssuesCommand = ReactiveCommand
                .Create(() => {
                    EventTracker.UserEvent("Select all issues");
                    
                    SelectedItemsSourceCache.Edit(l =>
                    {
                        // AddOrUpdate on the keyed source cache updates issues already selected
                        // instead of duplicating them; enumerating Issues builds a view model for
                        // every result.
                        l.AddOrUpdate(Issues.Select(w => w.ViewModel));
                    });
                }).HandleException(this);

            _deselectAllIssuesCommand = ReactiveCommand
                .Create(() => {
                    EventTracker.UserEvent("Deselect all issues");
                    // The can-execute stream starts with the current count, so the command is
                    // disabled straight away when nothing is selected, not only after the first
                    // change.
                    SelectedItemsSourceCache.Edit(l => l.Clear());
                }, SelectedItemsSourceCache.CountChanged.StartWith(SelectedItemsSourceCache.Count).Select(c => c > 0))
                .HandleException(this);

            // The can-execute value is a single constant taken from the options at construction,
            // so the command never changes between enabled and disabled.
            _linkNewItemCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Add issue from plan viewer");
                    // Pop self, to prevent ending up at an empty LinkFieldView screen.
                    await NavigationService.PopNavigationStackAsync(false);
                    // Asks the link field service to link new items, passing on the same
                    // subcategory this screen was opened with.
                    await _linkFieldService.LinkItemToFieldAsync(LinkFieldWrapper, LinkFieldItemLinkingOptions.From(_options.Subcategory, LinkItemMode.NewItems));
                }, Observable.Return(_options.AllowLinkingNewItems))
                .HandleException(this);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Reactivating after a search keeps the earlier results and does not query again.
            if(Issues is null)
            {
                // Perform initial query
                Observable.Return(Unit.Default).InvokeCommand(this, t => t.IssueUnifiedSearchViewModel.ApplyFiltersCommand);
            }

            // This subscription belongs to the activation, so it is disposed on deactivation and
            // set up again on each activation.
            this.WhenAnyValue(x => x.Issues)
                .Select(issues => {
                    // A null Issues, before the first search, counts as 0 results.
                    var issuesCount = issues?.Count ?? 0;

                    // Uses the same rule as the selected count: a subcategory message if a
                    // subcategory is set, otherwise plural only for more than 1 result.
                    var text =
                        _options.Subcategory != null
                            ? Strings.LinkFieldLinkExistingIssueWithSubcategoryResultCountMessage
                            : issuesCount > 1
                                ? Strings.LinkFieldLinkExistingIssueResultCountPluralFormMessage
                                : Strings.LinkFieldLinkExistingIssueResultCountSingularFormMessage;

                    return string.Format(text, issuesCount, _options.Subcategory?.Title);
                })
                .BindTo(this, t => t.ResultTitle, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        public async Task PerformSearchAsync(ISearchWithFieldFilter<IIssue> filter)
        {
            // Takes the first history value, or null if the stream completes without one.
            var history = await LinkFieldWrapper.HistoryObservable.FirstOrDefaultAsync();

            // Without history nothing is counted as already linked, so only the parent issue is
            // excluded.
            var ids = history?.Meta.IssueIds ?? Enumerable.Empty<string>();

            // The composite combines the user's filter with the exclusion filter, so results must
            // satisfy both.
            var issues = await _issueSearchService.SearchIssuesAsync(new SearchWithFieldFilterComposite<IIssue>(filter, FilterOutAlreadyLinkedItems(ids)));

            // Each issue aggregate becomes a wrapper whose selected flag follows whether its issue
            // id is in the current selected-id set.
            Observable.Return<IReadOnlyList<SelectableItemViewModelWrapper<IssueSummaryViewModel>>>(
                    new ReadOnlyLazyConvertedList<IIssueAggregate, SelectableItemViewModelWrapper<IssueSummaryViewModel>>(
                        issues,
                        x => _selectableItemViewModelWrapperFactory(
                            _issueSummaryViewModelFactory(x.ToIssueContext()),
                            CurrentlySelectedItemsIdsSubject.Select(h => h.Contains(x.Issue.Id))
                        ),
                        true))
                .BindTo(this, t => t.Issues, SchedulerProvider.MainThreadScheduler);
        }

        /// <summary>
        /// Filter out those items that this LinkFieldView is already linked to
        /// </summary>
        private ISearchWithFieldFilter<IIssue> FilterOutAlreadyLinkedItems(IEnumerable<string> ids)
        {
            // A fresh builder is created for each search, so exclusions from earlier searches
            // never build up.
            var builder = _filterBuilderFactory();

            // Starts from an always-true predicate so each exclusion can be joined with And.
            var expression = PredicateBuilder.True<IIssue>();

            // Filter out the issue we're linking to
            if (TryGetParentIssueId(out string parentIssueId))
            {
                // Keeps the entity being edited from being offered as a link to itself.
                expression = expression.And(i => i.Id != parentIssueId);
            }
            else
            {
                // When the parent is not an issue, the only condition added is that the id is not
                // null.
                expression = expression.And(i => i.Id != null);
            }

            // Filter out already linked issues
            foreach (var id in ids)
            {
                // One clause per linked id. For parent "P" and ids "A" and "B" the result is Id !=
                // "P" && Id != "A" && Id != "B"; each lambda captures its own loop variable.
                expression = expression.And(i => i.Id != id);
            }
            
            // The whole predicate is added as one attribute filter.
            builder.AddAttributeFilter(expression);

            return builder.Build();
        }

        #region IssueUnifiedSearchViewModelDelegate

        /// <summary>
        /// An empty string is returned when the context or issue is missing.
        /// </summary>
        protected override string GetId(IssueSummaryViewModel item) => item.Context?.Issue?.Id ?? string.Empty;

        protected override Task LinkItemsAsync(IEnumerable<IssueSummaryViewModel> items)
        {
            // Gives the issues from the selected view models to the link field controller in a
            // single call.
            return LinkFieldWrapper.LinkFieldController.LinkIssuesAsync(
                items.Select(x => x.Context.Issue)
                );
        }

        /// <summary>
        /// The issue passed on is null when the item has no context.
        /// </summary>
        protected override void OnItemSelected(IssueSummaryViewModel item) => _linkItemSelectedListener.OnItemSelected(item.Context?.Issue);

        protected override void OnItemDeselected(IssueSummaryViewModel item) => _linkItemSelectedListener.OnItemDeselected(item.Context?.Issue);

        #endregion

        private bool TryGetParentIssueId(out string parentIssueId)
        {
            // A parent counts only when it is an issue; any other entity type makes this return
            // false.
            if(LinkFieldWrapper.ParentEntity is IIssue issue)
            {
                parentIssueId = issue.Id;
                
                return true;
            }
            
            // Callers read this value only when the method returns true.
            parentIssueId = string.Empty;

            return false;
        }

        /// <summary>
        /// Immutable pair of settings: an optional subcategory restriction and whether new items
        /// may be created and linked.
        /// </summary>
        public readonly struct LinkingOptions
        {
            /// <summary>
            /// The constructor is private, so instances come from From or Default.
            /// </summary>
            private LinkingOptions(
                ISubcategory? subcategory,
                bool allowLinkingNewItems
                )
            {
                Subcategory = subcategory;
                AllowLinkingNewItems = allowLinkingNewItems;
            }
            
            public ISubcategory? Subcategory { get; }

            public bool AllowLinkingNewItems { get; }

            /// <summary>
            /// Same as From with no arguments: no subcategory and linking of new items allowed.
            /// </summary>
            public static LinkingOptions Default()
                => From();
            
            public static LinkingOptions From(
                ISubcategory? subcategory = null,
                bool allowLinkingNewItems = true
                )
            {
                return new LinkingOptions(subcategory, allowLinkingNewItems);
            }
        }
    }
}
