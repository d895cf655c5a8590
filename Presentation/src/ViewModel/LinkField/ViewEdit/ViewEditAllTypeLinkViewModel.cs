/*
 * Backs the view/edit screen of a link field, which shows linked items grouped by category and
 * subcategory and linked documents as a separate node. The constructor checks its dependencies,
 * binds two source lists to read-only collections on the main thread, picks the title and builds
 * the linking and navigation commands. On first activation it loads the profiled subcategories
 * and, on every emission of the field's link history, searches the linked issues and processes and
 * rebuilds both lists from the results. It also shows a warning for linked IDs the search did not
 * return. Each activation binds the summed counts of the top-level nodes to the two count
 * properties.
 */
#region References
global using System;
global using System.Linq;
global using System.Reactive.Disposables;
global using System.Reactive.Linq;
global using System.Reactive.Subjects;
global using System.Threading.Tasks;
global using Common.Extension;
global using DynamicData;
global using Presentation.Extension;
global using Presentation.Resources.i18n;
global using Presentation.Contract.EventTracking;
global using ReactiveUI;
global using ReactiveUI.Fody.Helpers;
global using Presentation.Extension.Entity.Category;
global using Presentation.Contract.Service.Item.Field.Link;
global using Business.Contract.Model.Common.Field.Template.MetaData;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Service.Category;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Collection;
using Common.Contract.Logger;
using Common.Query;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.ViewModel.Common;
#endregion

namespace Presentation.ViewModel.LinkField.ViewEdit;

public class ViewEditAllTypeLinkViewModel : BaseViewEditLinkViewModel {
    /// <summary>
    /// Immutable display and linking flags. Instances come from From or Default, which hide empty
    /// categories and allow all three linking actions; a default(LinkViewerOptions) value instead
    /// has every flag false.
    /// </summary>
    public readonly struct LinkViewerOptions {
        /// <summary>
        /// When true, nodes whose Count is 0 are kept in both the item and the document lists
        /// instead of being skipped.
        /// </summary>
        public bool ShowEmptyCategories { get; }

        /// <summary>
        /// This flag and the two below only switch the matching linking command off; the command
        /// still also needs the template to allow that link kind and the field to be editable.
        /// </summary>
        public bool AllowLinkingExistingItems { get; }

        public bool AllowLinkingNewItems { get; }

        public bool AllowLinkingNewDocuments { get; }

        private LinkViewerOptions(bool showEmptyCategories, bool allowLinkingExistingItems, bool allowLinkingNewItems, bool allowLinkingNewDocuments) {
            ShowEmptyCategories = showEmptyCategories;
            AllowLinkingExistingItems = allowLinkingExistingItems;
            AllowLinkingNewItems = allowLinkingNewItems;
            AllowLinkingNewDocuments = allowLinkingNewDocuments;
        }

        /// <summary>
        /// Delegates to From with all of its default arguments.
        /// </summary>
        public static LinkViewerOptions Default() {
            return From();
        }

        public static LinkViewerOptions From(bool showEmptyCategories = false, bool allowLinkingExistingItems = true, bool allowLinkingNewItems = true, bool allowLinkingNewDocuments = true) {
            return new LinkViewerOptions(showEmptyCategories, allowLinkingExistingItems, allowLinkingNewItems, allowLinkingNewDocuments);
        }
    }

    private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;
    private readonly ICategoryService _categoryService;

    /// <summary>
    /// These factories are called on every recomputation and navigation, so each call builds a
    /// fresh view model.
    /// </summary>
    private readonly Func<LinkFieldWrapper, ISubcategory, ViewEditIssueLinkViewModel> _viewEditIssueLinkViewModelFactory;
    private readonly Func<LinkFieldWrapper, ISubcategory, ViewEditProcessLinkViewModel> _viewEditProcessLinkViewModelFactory;
    private readonly Func<LinkFieldWrapper, ViewEditDocumentLinkViewModel> _viewEditDocumentLinkViewModelFactory;
    private readonly Func<ICategory, ReadOnlyObservableCollection<LinkTypeViewModel>, CategoryLinkTypeViewModel> _categoryLinkTypeViewModelFactory;
    private readonly Func<ISubcategory, bool, SubcategoryLinkTypeViewModel> _subcategoryLinkTypeViewModelFactory;
    private readonly Func<DocumentLinkTypeViewModel> _documentLinkTypeViewModelFactory;

    private readonly IIssueSearchService _issueSearchService;
    private readonly Func<ISearchWithFieldFilterBuilder<IIssue>> _issueSearchWithFieldFilterBuilderFactory;
    private readonly IProcessSearchService _processSearchService;
    private readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _processSearchWithFieldFilterBuilderFactory;

    /// <summary>
    /// Fixed at construction; changing it later would not re-evaluate the command conditions
    /// already built from it.
    /// </summary>
    private readonly LinkViewerOptions _linkViewerOptions;

    /// <summary>
    /// The source lists hold the mutable node data and are cleared and refilled as a whole on every
    /// history emission; the read-only collections below are their main-thread bound views.
    /// </summary>
    private readonly SourceList<LinkTypeViewModel> _itemLinkTypeSourceList;
    private readonly SourceList<LinkTypeViewModel> _documentLinkTypeSourceList;
    private readonly ReadOnlyObservableCollection<LinkTypeViewModel> _itemLinkTypes;
    private readonly ReadOnlyObservableCollection<LinkTypeViewModel> _documentLinkTypes;

    private readonly ReactiveCommand<Unit, Unit> _linkNewItemsCommand;
    private readonly ReactiveCommand<Unit, Unit> _linkExistingItemsCommand;
    private readonly ReactiveCommand<Unit, Unit> _linkNewDocumentsCommand;
    private readonly ReactiveCommand<LinkTypeViewModel, Unit> _showLinkTypeCommand;

    /// <summary>
    /// Null when no linked ID is missing; otherwise a warning naming how many are missing.
    /// </summary>
    [Reactive]
    public InformativeMessage InformativeMessage { get; private set; }

    [Reactive]
    public string Title { get; private set; }

    public ReadOnlyObservableCollection<LinkTypeViewModel> ItemLinkTypes => _itemLinkTypes;

    /// <summary>
    /// Read straight from the template metadata, not observed, so a view reads it once rather than
    /// tracking changes.
    /// </summary>
    public bool ShowItemLinks => LinkFieldWrapper.LinkFieldTemplate.Meta.HasItems;

    /// <summary>
    /// Sum of Count over the top-level item nodes only; a category node already holds the sum of
    /// its children, so children are not counted twice.
    /// </summary>
    [Reactive]
    public int ItemLinkCount { get; private set; }

    public ReactiveCommand<Unit, Unit> LinkNewItemsCommand => _linkNewItemsCommand;

    public ReactiveCommand<Unit, Unit> LinkExistingItemsCommand => _linkExistingItemsCommand;

    public ReadOnlyObservableCollection<LinkTypeViewModel> DocumentLinkTypes => _documentLinkTypes;

    public bool ShowDocumentLinks => LinkFieldWrapper.LinkFieldTemplate.Meta.HasDocuments;

    [Reactive]
    public int DocumentLinkCount { get; private set; }

    public ReactiveCommand<Unit, Unit> LinkNewDocumentsCommand => _linkNewDocumentsCommand;

    public ReactiveCommand<LinkTypeViewModel, Unit> ShowLinkTypeCommand => _showLinkTypeCommand;

    public ViewEditAllTypeLinkViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
        INavigationService navigationService, ILinkFieldService<LinkFieldWrapper> linkFieldService,
        ICategoryService categoryService, 
        Func<LinkFieldWrapper, ISubcategory, ViewEditIssueLinkViewModel> viewEditIssueLinkViewModelFactory,
        Func<LinkFieldWrapper, ISubcategory, ViewEditProcessLinkViewModel> viewEditProcessLinkViewModelFactory,
        Func<LinkFieldWrapper, ViewEditDocumentLinkViewModel> viewEditDocumentLinkViewModelFactory,
        LinkFieldWrapper linkFieldWrapper,
        Func<ICategory, ReadOnlyObservableCollection<LinkTypeViewModel>, CategoryLinkTypeViewModel> categoryLinkTypeViewModelFactory,
        Func<ISubcategory, bool, SubcategoryLinkTypeViewModel> subcategoryLinkTypeViewModelFactory,
        Func<DocumentLinkTypeViewModel> documentLinkTypeViewModelFactory,
        IIssueSearchService issueSearchService,
        Func<ISearchWithFieldFilterBuilder<IIssue>> issueSearchWithFieldFilterBuilderFactory,
        IProcessSearchService processSearchService,
        Func<ISearchWithFieldFilterBuilder<IProcess>> processSearchWithFieldFilterBuilderFactory,
        LinkViewerOptions? linkViewerOptions = null)
        : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, linkFieldWrapper) {
        navigationService.AssertNotNull(nameof(navigationService));
        linkFieldService.AssertNotNull(nameof(linkFieldService));
        categoryService.AssertNotNull(nameof(categoryService));
        viewEditIssueLinkViewModelFactory.AssertNotNull(nameof(viewEditIssueLinkViewModelFactory));
        viewEditProcessLinkViewModelFactory.AssertNotNull(nameof(viewEditProcessLinkViewModelFactory));
        viewEditDocumentLinkViewModelFactory.AssertNotNull(nameof(viewEditDocumentLinkViewModelFactory));
        linkFieldWrapper.AssertNotNull(nameof(linkFieldWrapper));
        categoryLinkTypeViewModelFactory.AssertNotNull(nameof(categoryLinkTypeViewModelFactory));
        subcategoryLinkTypeViewModelFactory.AssertNotNull(nameof(subcategoryLinkTypeViewModelFactory));
        documentLinkTypeViewModelFactory.AssertNotNull(nameof(documentLinkTypeViewModelFactory));
        issueSearchService.AssertNotNull(nameof(issueSearchService));
        issueSearchWithFieldFilterBuilderFactory.AssertNotNull(nameof(issueSearchWithFieldFilterBuilderFactory));
        processSearchService.AssertNotNull(nameof(processSearchService));
        processSearchWithFieldFilterBuilderFactory.AssertNotNull(nameof(processSearchWithFieldFilterBuilderFactory));

        _linkFieldService = linkFieldService;
        _categoryService = categoryService;

        _viewEditIssueLinkViewModelFactory = viewEditIssueLinkViewModelFactory;
        _viewEditProcessLinkViewModelFactory = viewEditProcessLinkViewModelFactory;
        _viewEditDocumentLinkViewModelFactory = viewEditDocumentLinkViewModelFactory;
        _categoryLinkTypeViewModelFactory = categoryLinkTypeViewModelFactory;
        _subcategoryLinkTypeViewModelFactory = subcategoryLinkTypeViewModelFactory;
        _documentLinkTypeViewModelFactory = documentLinkTypeViewModelFactory;

        _issueSearchService = issueSearchService;
        _issueSearchWithFieldFilterBuilderFactory = issueSearchWithFieldFilterBuilderFactory;
        _processSearchService = processSearchService;
        _processSearchWithFieldFilterBuilderFactory = processSearchWithFieldFilterBuilderFactory;

        // A null argument falls back to the default options.
        _linkViewerOptions = linkViewerOptions ?? LinkViewerOptions.Default();

        _itemLinkTypeSourceList = new SourceList<LinkTypeViewModel>();
        _documentLinkTypeSourceList = new SourceList<LinkTypeViewModel>();

        // Binding on the main thread keeps changes to the UI-facing collections on that thread.
        // This subscription lives as long as the view model, not just one activation.
        _itemLinkTypeSourceList.Connect()
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .Bind(out _itemLinkTypes)
            .Subscribe()
            .DisposeWith(Disposables);
        _documentLinkTypeSourceList.Connect()
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .Bind(out _documentLinkTypes)
            .Subscribe()
            .DisposeWith(Disposables);

        // Only items gives the item tab title, only documents gives the document tab title, and
        // both or neither give the general detail title.
        Title = LinkFieldWrapper.LinkFieldTemplate.Meta switch {
            { HasItems: true, HasDocuments: false } => Strings.LinkFieldViewEditAllTypeLinkItemLinkTabTitle,
            { HasItems: false, HasDocuments: true } => Strings.LinkFieldViewEditAllTypeLinkDocumentLinkTabTitle,
            _ => Strings.LinkFieldDetailViewTitle
        };

        #region Link Item To Field Action
        // If the template allows items and the option allows existing items, the command follows
        // the field's IsEditable stream; otherwise it is disabled for good. The subscription waits
        // for the first activation and reports false until then.
        var canLinkExistingItem = this.DeferObservableSubscriptionToFirstActivation(
            () => LinkFieldWrapper.LinkFieldTemplate.Meta.HasItems && _linkViewerOptions.AllowLinkingExistingItems ?
                LinkFieldWrapper.IsEditable : Observable.Return(false),
            false, SchedulerProvider.MainThreadScheduler
        );

        // Records a user event and passes the work to the link field service in existing-items
        // mode; HandleException routes any failure to this view model.
        _linkExistingItemsCommand = ReactiveCommand.CreateFromTask(() => {
            EventTracker.UserEvent("Linking existing items");
            return _linkFieldService.LinkItemToFieldAsync(LinkFieldWrapper,
                LinkFieldItemLinkingOptions.From(linkItemMode: LinkItemMode.ExistingItems));
        }, canLinkExistingItem).HandleException(this);

        // Same gating as above, but using the option for linking new items.
        var canLinkNewItem = this.DeferObservableSubscriptionToFirstActivation(
            () => LinkFieldWrapper.LinkFieldTemplate.Meta.HasItems && _linkViewerOptions.AllowLinkingNewItems ?
                LinkFieldWrapper.IsEditable : Observable.Return(false),
            false, SchedulerProvider.MainThreadScheduler
        );

        _linkNewItemsCommand = ReactiveCommand.CreateFromTask(() => {
            EventTracker.UserEvent("Linking new items");
            return _linkFieldService.LinkItemToFieldAsync(LinkFieldWrapper,
                LinkFieldItemLinkingOptions.From(linkItemMode: LinkItemMode.NewItems));
        }, canLinkNewItem).HandleException(this);

        // Gated on the template's document flag and the new-documents option, then on IsEditable.
        var canLinkDocument = this.DeferObservableSubscriptionToFirstActivation(
            () => LinkFieldWrapper.LinkFieldTemplate.Meta.HasDocuments && _linkViewerOptions.AllowLinkingNewDocuments ?
                LinkFieldWrapper.IsEditable : Observable.Return(false),
            false, SchedulerProvider.MainThreadScheduler
        );

        // Unlike the item commands, this one awaits the service so it can catch a cancellation. A
        // cancellation ends the command quietly, while any other exception still goes to
        // HandleException.
        _linkNewDocumentsCommand = ReactiveCommand.CreateFromTask(async () => {
            EventTracker.UserEvent("Linking new documents");

            try {
                await _linkFieldService.LinkDocumentToFieldAsync(LinkFieldWrapper);
            } catch (OperationCanceledException) {
                // Ignore, this is normal
            }
        }, canLinkDocument).HandleException(this);
        #endregion

        #region Link Type Action
        // Opens a modal for the node that was tapped. Any other node type, such as a category
        // node, falls through to a completed task and does nothing.
        _showLinkTypeCommand = ReactiveCommand.CreateFromTask<LinkTypeViewModel>(linkType => {
            if (linkType is DocumentLinkTypeViewModel) {
                EventTracker.UserEvent("Show document links");
                return NavigationService.PresentModalAsync(() => _viewEditDocumentLinkViewModelFactory(LinkFieldWrapper));
            }

            if (linkType is SubcategoryLinkTypeViewModel subcategoryVm) {
                EventTracker.UserEvent($"Show links for subcategory {subcategoryVm.Subcategory.ToLogString()}");

                // Only issue and process subcategories have a screen; any other type throws, and
                // the exception is handled by HandleException.
                return subcategoryVm.Subcategory.SubcategoryType switch {
                    SubcategoryType.Issue => NavigationService.PresentModalAsync(
                        () => _viewEditIssueLinkViewModelFactory(LinkFieldWrapper, subcategoryVm.Subcategory)),
                    SubcategoryType.Process => NavigationService.PresentModalAsync(
                        () => _viewEditProcessLinkViewModelFactory(LinkFieldWrapper, subcategoryVm.Subcategory)),
                    _ => throw new NotImplementedException()
                };
            }

            return Task.CompletedTask;
        }).HandleException(this);
        #endregion
    }

    /// <summary>
    /// Builds the loading pipeline once, on the first activation; it is disposed with the view
    /// model, so it keeps running between later activations.
    /// </summary>
    protected override void OnFirstActivation() {
        base.OnFirstActivation();

        // When the template has no items, an empty subcategory list stands in, so only the history
        // drives the document node.
        var subcategoryObservable = LinkFieldWrapper.LinkFieldTemplate.Meta.HasItems ?
            _categoryService.GetAllProfiledSubcategoriesAsync().ToObservable() :
            Observable.Return(Enumerable.Empty<ISubcategory>());

        // CombineLatest waits until both the subcategory load and the history have produced a
        // value. After that, each new history recomputes using the one loaded subcategory list.
        subcategoryObservable.CombineLatest(this.WhenAnyObservable(x => x.LinkFieldWrapper.HistoryObservable))
            .Select(x => {
                // x is the pair of the latest subcategory list and the latest history.
                var (subcategories, latestLinkFieldHistory) = x;
                return ComputeLinkTypesAsync(subcategories, latestLinkFieldHistory).ToObservable()
                    .Catch((Exception ex) => {
                        Logger.Debug($"Searching linked items failed: {ex}");
                        return Observable.Empty<(int missingIssueCount, IEnumerable<LinkTypeViewModel> itemLinkTypes, IEnumerable<LinkTypeViewModel> documentLinkTypes)>();
                    });
            })
            .Switch()
            .Subscribe(x => {
                // Edit applies the clear and the add as one change set, so bound collections and
                // count bindings see a single update rather than an empty list in between.
                _itemLinkTypeSourceList.Edit(l => {
                    l.Clear();
                    l.AddRange(x.itemLinkTypes);
                });
                _documentLinkTypeSourceList.Edit(l => {
                    l.Clear();
                    l.AddRange(x.documentLinkTypes);
                });

                // Show warning message if the display list have broken item link
                Observable.Return(x.missingIssueCount)
                    .Select(i => i switch {
                        0 => null,
                        1 => InformativeMessage.Warning(string.Format(Strings.LinkFieldViewEditAllTypeLinkBrokenLinkSingularFormInformativeMessage, i)),
                        _ => InformativeMessage.Warning(string.Format(Strings.LinkFieldViewEditAllTypeLinkBrokenLinkPluralFormInformativeMessage, i))
                    })
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.InformativeMessage);
            })
            .DisposeWith(Disposables);
    }

    /// <summary>
    /// These count bindings are added on every activation and disposed on deactivation. For
    /// example, a category node of 5 plus an ungrouped subcategory node of 4 gives ItemLinkCount 9.
    /// </summary>
    protected override void WhenActivated(CompositeDisposable disposables) {
        base.WhenActivated(disposables);

        _itemLinkTypeSourceList.Connect()
            .ToCollection()
            .Select(c => c.Sum(x => x.Count))
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .BindTo(this, t => t.ItemLinkCount)
            .DisposeWith(disposables);
        // Same as above for the document list, which holds at most the one document node.
        _documentLinkTypeSourceList.Connect()
            .ToCollection()
            .Select(c => c.Sum(x => x.Count))
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .BindTo(this, t => t.DocumentLinkCount)
            .DisposeWith(disposables);
    }

    /// <summary>
    /// Compute LinkTypes for subcategory displaying and convert it to ObservableCollection
    /// </summary>
    /// <returns>Display subcategories and document as LinkType</returns>
    private async Task<(int missingIssueCount, IEnumerable<LinkTypeViewModel> itemLinkTypes, IEnumerable<LinkTypeViewModel> documentLinkTypes)> ComputeLinkTypesAsync(
        IEnumerable<ISubcategory> projectEnabledSubcategory, ILinkFieldHistory latestLinkFieldHistory) {
        // Counts issue and process IDs from the history that the searches did not return. For
        // example, 5 issue IDs with 3 found and 2 process IDs with 2 found gives 2.
        var missingIssueCount = 0;

        // Count aggregates for item link
        var issueResultDictionary = new Dictionary<ISubcategory, IGrouping<ISubcategory, IIssueAggregate>>();
        // Both dictionaries start empty, so a null history, or one with no IDs, makes every
        // subcategory count 0 and adds no search call.
        var processResultDictionary = new Dictionary<ISubcategory, IGrouping<ISubcategory, IProcessAggregate>>();
        if (latestLinkFieldHistory is not null) {
            // The predicate starts from false and gains one OR per ID, so IDs a and b give false
            // || Id == a || Id == b, which matches exactly those issues.
            if (latestLinkFieldHistory.Meta.IssueIds is { } issueIds && issueIds.Count > 0) {
                var issueSearchBuilder = _issueSearchWithFieldFilterBuilderFactory();
                var predicate = PredicateBuilder.False<IIssue>();
                foreach (var issueId in issueIds) {
                    predicate = predicate.Or(issue => issue.Id == issueId);
                }
                issueSearchBuilder.AddAttributeFilter(predicate);

                var issueAggregates = await _issueSearchService.SearchIssuesAsync(issueSearchBuilder.Build());
                // Found issues are grouped by the subcategory of their template. Keys are compared
                // by Id, so separate instances of the same subcategory share one group and later
                // match profiled subcategories.
                var issueResults = issueAggregates.GroupBy(s => s.Issue.IssueTemplate.Subcategory, LambdaEqualityComparer.Create<ISubcategory, string>(c => c.Id))
                    .ToDictionary(g => g.Key, LambdaEqualityComparer.Create<ISubcategory, string>(c => c.Id));

                issueResultDictionary = issueResults;
                // Each ID without a returned aggregate adds one to the missing count.
                missingIssueCount += issueIds.Count - issueAggregates.Count;
            }

            // Same search and grouping for processes, adding to the same missing counter.
            if (latestLinkFieldHistory.Meta.ProcessIds is { } processIds && processIds.Count > 0) {
                var processSearchBuilder = _processSearchWithFieldFilterBuilderFactory();
                var predicate = PredicateBuilder.False<IProcess>();
                foreach (var processId in processIds) {
                    predicate = predicate.Or(process => process.Id == processId);
                }
                processSearchBuilder.AddAttributeFilter(predicate);

                var processAggregates = await _processSearchService.SearchProcessesAsync(processSearchBuilder.Build());
                var processResults = processAggregates.GroupBy(s => s.Process.ProcessTemplate.Subcategory, LambdaEqualityComparer.Create<ISubcategory, string>(c => c.Id))
                    .ToDictionary(g => g.Key, LambdaEqualityComparer.Create<ISubcategory, string>(c => c.Id));

                processResultDictionary = processResults;
                missingIssueCount += processIds.Count - processAggregates.Count;
            }
        }

        // Group subcategory by category for display as tree view
        var groupedCategoryList = projectEnabledSubcategory.Concat(issueResultDictionary.Keys).Concat(processResultDictionary.Keys)
            .Distinct(LambdaEqualityComparer.Create<ISubcategory, string>(c => c.Id))
            .GroupBy(s => s.Category, LambdaEqualityComparer.Create<ICategory, string>(c => c.Id)).OrderBy(g => g.Key.Sort);

        // groupedCategoryList joins the profiled subcategories with those that had search results,
        // so linked items in a subcategory outside the profile still appear. It removes duplicates
        // by Id, groups them by category Id and orders the groups by category Sort. It is lazy and
        // is only evaluated by the loop below.
        var itemLinkTypes = new List<LinkTypeViewModel>();
        var documentLinkTypes = new List<LinkTypeViewModel>();
        foreach (var grouping in groupedCategoryList) {
            var category = grouping.Key;
            var subcategories = grouping.ToList();

            // If only one child (subcategory) and it have the same title, just one ungrouped node for the subcategory
            if (subcategories.Count == 1) {
                var subcategory = subcategories.FirstOrDefault();
                if (subcategory != null && category.Title == subcategory.Title) {
                    var subcategoryVm = _subcategoryLinkTypeViewModelFactory(subcategory, true);
                    subcategoryVm.Count = CountItemOfSubcategory(subcategory, issueResultDictionary, processResultDictionary);

                    // Empty nodes are dropped unless the options ask to show them.
                    if (subcategoryVm.Count <= 0 && !_linkViewerOptions.ShowEmptyCategories) {
                        continue;
                    }

                    itemLinkTypes.Add(subcategoryVm);
                    continue;
                }
            }

            // The category view model gets a read-only wrapper over this collection, so children
            // added after its creation are still visible through it.
            var childLinkTypes = new ObservableCollection<LinkTypeViewModel>();
            var categoryVm = _categoryLinkTypeViewModelFactory(category, new ReadOnlyObservableCollection<LinkTypeViewModel>(childLinkTypes));
            // Children are ordered by subcategory Sort, while categories were ordered by category
            // Sort.
            foreach (var subcategory in subcategories.OrderBy(s => s.Sort)) {
                var subcategoryVm = _subcategoryLinkTypeViewModelFactory(subcategory, false);
                subcategoryVm.Count = CountItemOfSubcategory(subcategory, issueResultDictionary, processResultDictionary);

                if (subcategoryVm.Count <= 0 && !_linkViewerOptions.ShowEmptyCategories) {
                    continue;
                }

                childLinkTypes.Add(subcategoryVm);
            }

            // The category count is the sum of the children that were kept. For example, children
            // with 0, 2 and 0 and ShowEmptyCategories off keep one child, so Count is 2; a
            // category whose children are all empty is dropped.
            categoryVm.Count = childLinkTypes.Sum(c => c.Count);
            if (categoryVm.Count > 0 || _linkViewerOptions.ShowEmptyCategories) {
                itemLinkTypes.Add(categoryVm);
            }
        }

        // The document node is added only when the template allows documents. Its count is the
        // number of document IDs in the history, taken without a search, so documents never add to
        // the missing count.
        if (LinkFieldWrapper.LinkFieldTemplate.Meta.HasDocuments) {
            // Add document node
            var documentVm = _documentLinkTypeViewModelFactory();
            documentVm.Count = latestLinkFieldHistory?.Meta.DocumentIds?.Count ?? 0;

            if (documentVm.Count > 0 || _linkViewerOptions.ShowEmptyCategories) {
                documentLinkTypes.Add(documentVm);
            }
        }

        // The item list and document list go to the subscriber, which replaces the source lists
        // with them.
        return (missingIssueCount, itemLinkTypes.AsEnumerable(), documentLinkTypes.AsEnumerable());
    }

    /// <summary>
    /// Looks the subcategory up in the dictionary that matches its type. Both dictionaries compare
    /// keys by Id, so the lookup succeeds for a different instance with the same Id. A type with no
    /// matching dictionary, or no results, gives 0.
    /// </summary>
    private int CountItemOfSubcategory(ISubcategory subcategory, IDictionary<ISubcategory, IGrouping<ISubcategory, IIssueAggregate>> issueResultDictionary, IDictionary<ISubcategory, IGrouping<ISubcategory, IProcessAggregate>> processResultDictionary) {
        if (subcategory.SubcategoryType == SubcategoryType.Issue && issueResultDictionary.TryGetValue(subcategory, out var issueAggregate)) {
            return issueAggregate.Count();
        }

        if (subcategory.SubcategoryType == SubcategoryType.Process && processResultDictionary.TryGetValue(subcategory, out var processAggregate)) {
            return processAggregate.Count();
        }

        return 0;
    }
}
