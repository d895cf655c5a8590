/*
 * Wraps another plan viewer delegate and changes how issues and processes are offered when
 * choosing items to link through a link field, forwarding every other member unchanged. The Issues
 * and Processes streams drop the link field's parent entity and anything already in the link field
 * history, and can be narrowed to one subcategory. Selecting a location opens an add-item picker
 * unless a subcategory is fixed, then starts placing a new item through the plan viewer
 * controller. Each drawing change replaces the drawing-service subscriptions that report added or
 * removed items to the event listener. Selecting items either reports one item directly or pushes
 * summary lists or a subcategory picker onto the local navigation stack, and the user's choice is
 * reported back to the listener.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Process;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Sorter;
using Presentation.Extension.Entity.Drawing;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.PlanViewer.Add;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.SummaryList;
using Presentation.ViewModel.Picker.Category;
using Presentation.ViewModel.Process.Summary;
using System.ComponentModel;
using System.Reactive;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add
{
    /// <summary>
    /// Decorator around an inner IPlanViewerControlDelegate: it holds no plan state of its own and
    /// reads drawing, locations, drill-downs, issues and processes from the inner delegate.
    /// </summary>
    public class LinkItemPlanViewerControlDelegateDecorator : IPlanViewerControlDelegate, INotifyPropertyChanged, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IPlanViewerControlDelegate _innerDelegate;
        private readonly IErrorTracker _errorTracker;
        private readonly IPlanViewerController _planViewerController;
        private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;
        /// <summary>
        /// Builds the add-item selection view model from a location and an observer that receives
        /// the user's choice; PickSubcategoryAsync supplies that observer.
        /// </summary>
        private readonly Func<ILocationContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel> _planViewerSelectItemToAddViewModelFactory;
        private readonly LinkFieldWrapper _linkFieldWrapper;
        private readonly IDrawingService _drawingService;
        /// <summary>
        /// Owns the serial disposable and every subcategory picker subscription, and is released in
        /// Dispose(bool).
        /// </summary>
        private readonly CompositeDisposable _disposables;
        /// <summary>
        /// Holds the subscriptions for the current drawing only; assigning a new value disposes the
        /// previous one.
        /// </summary>
        private readonly SerialDisposable _creationDeletionHookSerialDisposable;
        private readonly ILinkItemPlanViewerEventListener _linkItemPlanViewerEventListener;
        private readonly IProcessSearchService _processSearchService;
        private readonly Func<global::Business.Contract.Service.Search.ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess>> _filterBuilderFactory;
        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;
        private readonly Func<INavigationService, ReadOnlyObservableCollection<ProcessSummaryViewModel>, IObserver<ProcessSummaryViewModel>, ProcessSummaryListViewModel> _processSummaryListViewModelFactory;
        private readonly ISorter<IProcessContext> _processContextSorter;
        /// <summary>
        /// Id of a process linked to the parent form, computed on first use by the Processes filter
        /// so that this process cannot be linked to itself.
        /// </summary>
        private readonly Lazy<string> _parentProcessId;
        private readonly Func<IIssueContext, IssueSummaryViewModel> _issueSummaryViewModelFactory;
        private readonly Func<INavigationService, ReadOnlyObservableCollection<IssueSummaryViewModel>, IObserver<IssueSummaryViewModel>, IssueSummaryListViewModel> _issueSummaryListViewModelFactory;
        private readonly ISorter<IIssueContext> _issueContextSorter;
        private readonly Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> _subcategoryPickerViewModelFactory;
        /// <summary>
        /// Optional fixed subcategory. When set, it narrows Issues and Processes to its id and
        /// skips the picker in OnLocationsSelected; when null, any subcategory is allowed.
        /// </summary>
        private readonly ISubcategory? _subcategory;
        /// <summary>
        /// Id of the parent entity when that entity is an issue, used to keep it out of the Issues
        /// list.
        /// </summary>
        private readonly Lazy<string> _parentIssueId;

        /// <summary>
        /// Every argument except subcategory is required. Leaving subcategory null lets the user
        /// pick the kind of item to add.
        /// </summary>
        public LinkItemPlanViewerControlDelegateDecorator(
            ILogger logger,
            IPlanViewerControlDelegate innerDelegate,
            IErrorTracker errorTracker,
            IPlanViewerController planViewerController,
            ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService,
            Func<ILocationContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel> planViewerSelectItemToAddViewModelFactory,
            LinkFieldWrapper linkFieldWrapper,
            IDrawingService drawingService,
            ILinkItemPlanViewerEventListener linkItemPlanViewerEventListener,
            IProcessSearchService processSearchService,
            Func<global::Business.Contract.Service.Search.ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess>> filterBuilderFactory,
            Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            Func<INavigationService, ReadOnlyObservableCollection<ProcessSummaryViewModel>, IObserver<ProcessSummaryViewModel>, ProcessSummaryListViewModel> processSummaryListViewModelFactory,
            ISorter<IProcessContext> processContextSorter,
            Func<IIssueContext, IssueSummaryViewModel> issueSummaryViewModelFactory,
            Func<INavigationService, ReadOnlyObservableCollection<IssueSummaryViewModel>, IObserver<IssueSummaryViewModel>, IssueSummaryListViewModel> issueSummaryListViewModelFactory,
            ISorter<IIssueContext> issueContextSorter,
            Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> subcategoryPickerViewModelFactory,
            ISubcategory? subcategory = null)
        {
            // Each dependency except the optional subcategory goes through AssertNotNull before it
            // is stored.
            logger.AssertNotNull(nameof(logger));
            innerDelegate.AssertNotNull(nameof(innerDelegate));
            errorTracker.AssertNotNull(nameof(errorTracker));
            planViewerController.AssertNotNull(nameof(planViewerController));
            localNavigationComponentWithNavigationService.AssertNotNull(nameof(localNavigationComponentWithNavigationService));
            planViewerSelectItemToAddViewModelFactory.AssertNotNull(nameof(planViewerSelectItemToAddViewModelFactory));
            linkFieldWrapper.AssertNotNull(nameof(linkFieldWrapper));
            drawingService.AssertNotNull(nameof(drawingService));
            linkItemPlanViewerEventListener.AssertNotNull(nameof(linkItemPlanViewerEventListener));
            processSearchService.AssertNotNull(nameof(processSearchService));
            filterBuilderFactory.AssertNotNull(nameof(filterBuilderFactory));
            processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            processSummaryListViewModelFactory.AssertNotNull(nameof(processSummaryListViewModelFactory));
            processContextSorter.AssertNotNull(nameof(processContextSorter));
            issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            issueSummaryListViewModelFactory.AssertNotNull(nameof(issueSummaryListViewModelFactory));
            issueContextSorter.AssertNotNull(nameof(issueContextSorter));
            subcategoryPickerViewModelFactory.AssertNotNull(nameof(subcategoryPickerViewModelFactory));

            _logger = logger;
            _innerDelegate = innerDelegate;
            _errorTracker = errorTracker;
            _planViewerController = planViewerController;
            _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService;
            _planViewerSelectItemToAddViewModelFactory = planViewerSelectItemToAddViewModelFactory;
            _linkFieldWrapper = linkFieldWrapper;
            _drawingService = drawingService;
            _linkItemPlanViewerEventListener = linkItemPlanViewerEventListener;
            _processSearchService = processSearchService;
            _filterBuilderFactory = filterBuilderFactory;
            _processSummaryViewModelFactory = processSummaryViewModelFactory;
            _processSummaryListViewModelFactory = processSummaryListViewModelFactory;
            _processContextSorter = processContextSorter;
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory;
            _issueSummaryListViewModelFactory = issueSummaryListViewModelFactory;
            _issueContextSorter = issueContextSorter;
            _subcategoryPickerViewModelFactory = subcategoryPickerViewModelFactory;
            _subcategory = subcategory;

            // The composite is created first so the serial disposable can be registered in it and
            // released along with the picker subscriptions.
            _disposables = new CompositeDisposable();
            _creationDeletionHookSerialDisposable = new SerialDisposable().DisposeWith(_disposables);
            // Runs at most once per instance, and Lazy caches a null result as well. The search is
            // awaited synchronously with GetAwaiter().GetResult(), so the first read of Value
            // blocks its caller until the search returns.
            _parentProcessId = new Lazy<string>(() =>
            {
                if (_linkFieldWrapper.ParentEntity is IForm form)
                {
                    var filterBuilder = _filterBuilderFactory();
                    var formId = form.Id;
                    // Narrows the search to processes linked to a form whose id equals the parent
                    // form's id.
                    filterBuilder.AddLinkedEntityAttributeFilter<IForm>(f => f.Id == formId);

                    // Only the first matching process is used. With no match, or a parent that is
                    // not a form, the value is null and the Processes filter excludes no process
                    // with a non-null id.
                    var process = _processSearchService.SearchProcessesAsync(filterBuilder.Build()).GetAwaiter().GetResult().FirstOrDefault();

                    if (process is not null)
                    {
                        return process.Id;
                    }
                }

                return null;
            });
            // No search is needed here, because an issue parent is excluded by its own id.
            _parentIssueId = new Lazy<string>(() =>
            {
                if (_linkFieldWrapper.ParentEntity is IIssue issue)
                {
                    return issue.Id;
                }

                return null;
            });
        }

        /// <summary>
        /// Handlers are attached directly to the inner delegate, so every property change they see
        /// is raised by the inner delegate.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged
        {
            add => _innerDelegate.PropertyChanged += value;
            remove => _innerDelegate.PropertyChanged -= value;
        }

        /// <summary>
        /// Read and written straight through to the inner delegate.
        /// </summary>
        public EntityCreationContext? LatestCreatedEntityContext
        {
            get => _innerDelegate.LatestCreatedEntityContext;
            set => _innerDelegate.LatestCreatedEntityContext = value;
        }

        public IDrawingContext? Drawing => _innerDelegate.Drawing;

        public IObservable<IEnumerable<IDrillDownContext>> DrillDowns => _innerDelegate.DrillDowns;
        public IObservable<IEnumerable<ILocationContext>> Locations => _innerDelegate.Locations;

        /// <summary>
        /// Each get builds a new observable. For example, with a Process-type fixed subcategory the
        /// stream is a single empty list, because no issue can belong to it.
        /// </summary>
        public IObservable<IEnumerable<IIssueWithStatusContext>> Issues
        {
            get
            {
                if (_subcategory?.SubcategoryType == SubcategoryType.Process)
                {
                    return Observable.Return(Enumerable.Empty<IIssueWithStatusContext>());
                }

                // Compares ids, so a different subcategory instance with the same id still
                // matches.
                var subcategoryPredicate = _subcategory is not null
                    ? new Func<IIssueWithStatusContext, bool>(ctx => ctx.Issue.IssueTemplate.Subcategory.Id == _subcategory.Id)
                    : new Func<IIssueWithStatusContext, bool>(ctx => true);

                // CombineLatest emits only after both the inner issues and the link history have
                // produced a value, then again whenever either changes, refiltering the whole
                // list. Example: issues A, B, C, parent issue A, and history holding C give [B].
                return _innerDelegate.Issues.CombineLatest(_linkFieldWrapper.HistoryObservable, (issues, history) =>
                {
                    // A null history counts as no linked issues. The HashSet keeps the per-item
                    // lookup constant-time.
                    var alreadyLinkedIssueIds = new HashSet<string>(history?.Meta.IssueIds ?? Enumerable.Empty<string>());

                    return issues
                        .Where(vm => vm.Issue.Id != _parentIssueId.Value && !alreadyLinkedIssueIds.Contains(vm.Issue.Id))
                        .Where(subcategoryPredicate)
                        .ToList();
                });
            }
        }

        /// <summary>
        /// Mirrors Issues for processes. An Issue-type fixed subcategory yields a single empty
        /// list.
        /// </summary>
        public IObservable<IEnumerable<IProcessWithStatusContext>> Processes
        {
            get
            {
                if (_subcategory?.SubcategoryType == SubcategoryType.Issue)
                {
                    return Observable.Return(Enumerable.Empty<IProcessWithStatusContext>());
                }

                var subcategoryPredicate = _subcategory is not null
                    ? new Func<IProcessWithStatusContext, bool>(ctx => ctx.Process.ProcessTemplate.Subcategory.Id == _subcategory.Id)
                    : new Func<IProcessWithStatusContext, bool>(ctx => true);

                // Reading _parentProcessId.Value here starts the form-to-process search the first
                // time a process list is filtered.
                return _innerDelegate.Processes.CombineLatest(_linkFieldWrapper.HistoryObservable, (processes, history) =>
                {
                    // A null history counts as no linked processes.
                    var alreadyLinkedProcessIds = new HashSet<string>(history?.Meta.ProcessIds ?? Enumerable.Empty<string>());

                    return processes
                        .Where(vm => vm.Process.Id != _parentProcessId.Value && !alreadyLinkedProcessIds.Contains(vm.Process.Id))
                        .Where(subcategoryPredicate)
                        .ToList();
                });
            }
        }

        public void OnDrillDownSelected(IDrillDownContext drillDownContext) =>
            _innerDelegate.OnDrillDownSelected(drillDownContext);

        /// <summary>
        /// Only the first selected location is used, and an empty selection does nothing. The rest
        /// runs on the thread pool without being awaited, so the caller returns at once.
        /// </summary>
        public virtual void OnLocationsSelected(IEnumerable<ILocationContext> locationContexts)
        {
            var locationContext = locationContexts.FirstOrDefault();
            if (locationContext is null)
            {
                return;
            }

            _ = Task.Run(async () =>
            {
                try
                {
                    // A fixed subcategory skips the picker. A null choice from the picker ends the
                    // flow without adding anything.
                    var subcategory = _subcategory ?? await PickSubcategoryAsync(locationContext);
                    if (subcategory is null)
                    {
                        return;
                    }

                    // The chosen location is passed both in the location array and as a separate
                    // argument to the creation options.
                    _planViewerController.StartAddingItem(PlanViewerItemCreationOptions.From(subcategory, new[] { locationContext.Location }, null, locationContext.Location, false, false, true, false));

                }
                catch (OperationCanceledException)
                {
                    // The picker was closed without a choice, so adding is not started.
                }
                catch (Exception e)
                {
                    // Any other failure is reported here, because nothing observes the discarded
                    // task.
                    _errorTracker.NotifyAndTrackError(e);
                }
            });
        }


        /// <summary>
        /// Placement and move events go straight to the inner delegate. This class changes behavior
        /// only for the issue and process lists, location selection, item selection and drawing
        /// changes.
        /// </summary>
        public void OnItemPlaced(BaseItemPlaceAndAddSession itemPlacementSession) =>
            _innerDelegate.OnItemPlaced(itemPlacementSession);

        public void OnItemMoved(BaseItemMoveSession itemMoveSession) =>
            _innerDelegate.OnItemMoved(itemMoveSession);

        /// <summary>
        /// Virtual, like the location handlers below, so a subclass can replace the forwarding.
        /// </summary>
        public virtual void OnItemsMoreAction(IEnumerable<IPlanViewerItemContext> items) =>
            _innerDelegate.OnItemsMoreAction(items);


        public virtual void OnLocationPlaced(LocationPlacementSession locationPlacementSession) =>
            _innerDelegate.OnLocationPlaced(locationPlacementSession);


        public virtual void OnLocationMoved(LocationMoveSession locationMoveSession) =>
            _innerDelegate.OnLocationMoved(locationMoveSession);

        public virtual void OnLocationsMoreActions(IEnumerable<ILocationContext> locations) =>
            _innerDelegate.OnLocationsMoreActions(locations);

        /// <summary>
        /// Subscriptions are rebuilt on every call, including a null drawing, which is passed to
        /// the drawing service as is.
        /// </summary>
        public Task ChangeDrawingAsync(IDrawing? drawing)
        {
            // Collects this drawing's subscriptions so that they can be dropped together on the
            // next change.
            var delegateDisposables = new CompositeDisposable();

            // Reset deletion hook at each drawing change
            _creationDeletionHookSerialDisposable.Disposable = delegateDisposables;

            // Processes are tracked by id, and only removals are reported to the listener.
            // Subscribe with no handlers activates the chain; the work happens in the
            // ObserveChanges callback.
            _drawingService.ObserveProcesses(drawing)
                .ObserveChanges(agg => agg.Process.Id, (addedItems, removedItems) =>
                {
                    foreach (var removedProcess in removedItems)
                    {
                        _linkItemPlanViewerEventListener.OnItemRemoved(removedProcess.ToProcessContext());
                    }
                }, true)
                .Subscribe()
                .DisposeWith(delegateDisposables);

            // Issues are tracked by id, and both changes are reported, with removals first and
            // then additions.
            _drawingService.ObserveIssues(drawing)
                .ObserveChanges(agg => agg.Issue.Id, (addedItems, removedItems) =>
                {
                    foreach (var removedIssue in removedItems)
                    {
                        _linkItemPlanViewerEventListener.OnItemRemoved(removedIssue.ToIssueContext());
                    }

                    foreach (var addedIssue in addedItems)
                    {
                        _linkItemPlanViewerEventListener.OnItemAdded(addedIssue.ToIssueContext());
                    }
                }, true)
                .Subscribe()
                .DisposeWith(delegateDisposables);

            // The drawing-service subscriptions are in place before the inner delegate starts its
            // own drawing change, whose task is returned as is.
            return _innerDelegate.ChangeDrawingAsync(drawing);
        }

        /// <summary>
        /// Null input is ignored. Exactly one non-null item is reported directly; otherwise the
        /// items are grouped by subcategory to choose what to show.
        /// </summary>
        public void OnItemsSelected(IEnumerable<IPlanViewerItemContext>? items)
        {
            if (items is null)
            {
                return;
            }

            var itemContexts = items
                .Where(ctx => ctx is not null)
                .ToList();

            // With a single item there is nothing to choose, so the listener gets it at once.
            if (itemContexts.Count == 1)
            {
                var itemContext = itemContexts.First();
                _linkItemPlanViewerEventListener.OnItemSelected(itemContext);
                return;
            }

            // A selection holding only nulls passes this check and yields no groups below, which
            // leads to the picker branch with an empty list.
            if (items is null || !items.Any())
            {
                return;
            }

            // Subcategories count as equal when their Id values match, whatever the instance.
            LambdaEqualityComparer<ISubcategory, string> subcategoryEqualityComparer = LambdaEqualityComparer.Create<ISubcategory, string>(s => s.Id, null);

            // Works on the original items, not itemContexts. Nulls and contexts that are neither
            // process nor issue contexts map to null and are dropped, as are items with a null
            // subcategory. Example: two issues in S1 and one process in S2 form two groups.
            var itemGroupedBySubcategory = items.Select(item =>
                item switch
                {
                    IProcessContext ctx => new { Subcategory = ctx.Process.ProcessTemplate.Subcategory, Context = (IPlanViewerItemContext?)ctx },
                    IIssueContext ctx => new { Subcategory = ctx.Issue.IssueTemplate.Subcategory, Context = (IPlanViewerItemContext?)ctx },
                    _ => null
                })
                .Where(x => x?.Subcategory != null && x?.Context != null)
                .GroupBy(x => x!.Subcategory, subcategoryEqualityComparer)
                .ToList();

            // With one subcategory there is nothing to choose, so its summary list is shown
            // directly.
            if (itemGroupedBySubcategory.Count == 1)
            {
                var group = itemGroupedBySubcategory.FirstOrDefault()!;
                var subcategory = group.Key!;

                switch (subcategory.SubcategoryType)
                {
                    case SubcategoryType.Process:
                        // OfType keeps only process contexts from the group before sorting them.
                        var processContexts = group.Select(elt => elt.Context).OfType<IProcessContext>().Where(ctx => ctx is not null).ToList();

                        _logger.Info("Display process summary list");
                        // Contexts are sorted, turned into summary view models and shown. Choosing
                        // one reports its Context to the listener. The push task is not awaited.
                        _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_processSummaryListViewModelFactory(
                           _localNavigationComponentWithNavigationService,
                           new ReadOnlyObservableCollection<ProcessSummaryViewModel>(new ObservableCollection<ProcessSummaryViewModel>(_processContextSorter.Sort(processContexts!).Select(_processSummaryViewModelFactory))),
                           Observer.Create<ProcessSummaryViewModel>(processSummaryVm =>
                               _linkItemPlanViewerEventListener.OnItemSelected(processSummaryVm.Context))));
                        break;
                    case SubcategoryType.Issue:
                        // Same flow as the process case, for issue contexts.
                        var issueContexts = group.Select(elt => elt.Context).OfType<IIssueContext>().Where(ctx => ctx is not null).ToList();
                        _logger.Info("Display issue summary list");
                        _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_issueSummaryListViewModelFactory(
                            _localNavigationComponentWithNavigationService,
                            new ReadOnlyObservableCollection<IssueSummaryViewModel>(new ObservableCollection<IssueSummaryViewModel>(_issueContextSorter.Sort(issueContexts!).Select(_issueSummaryViewModelFactory))),
                            Observer.Create<IssueSummaryViewModel>(issueSummaryVm =>
                                _linkItemPlanViewerEventListener.OnItemSelected(issueSummaryVm.Context))));
                        break;
                    default:
                        // Subcategory types other than process and issue are only logged and show
                        // nothing.
                        _logger.Error($"Unsupported SubcategoryType {subcategory?.SubcategoryType}");
                        break;
                }
            }
            else
            {
                // Reached with two or more subcategory groups, or with none.
                _logger.Info("Display subcategory grouping");

                // Each picker entry carries its subcategory and the number of selected items in
                // it; with the example above, S1 shows 2 and S2 shows 1.
                var subcategories = itemGroupedBySubcategory.Select(g => new SubcategoryPickerViewModel.SubcategoryWrapper(g.Key, g.Count())).ToList();

                var subcategoryPicker = _subcategoryPickerViewModelFactory(
                   _localNavigationComponentWithNavigationService,
                    new ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>(new ObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>(subcategories)),
                                    SubcategoryPickerViewModel.SubcategoryPickerOptions.From(false, null, null));

                // Acts only on a Set result. The subscription stays in _disposables until this
                // decorator is disposed.
                subcategoryPicker.ActionObservable.Subscribe(result =>
                {
                    if (result.Action != global::ApplicationService.Contract.DataInput.DataInputResultAction.Set)
                    {
                        return;
                    }

                    var subcategory = result.Value;
                    // The group is found with the same id-based comparer that built it, so the
                    // picker may return a different instance of the subcategory.
                    var group = itemGroupedBySubcategory.FirstOrDefault(x => subcategoryEqualityComparer.Equals(x.Key, subcategory));
                    if (group is null)
                    {
                        return;
                    }

                    // Same dispatch as the single-group case, applied to the group the user chose.
                    switch (subcategory!.SubcategoryType)
                    {
                        case SubcategoryType.Process:
                            var processContexts = group.Select(elt => elt.Context).OfType<IProcessContext>().Where(ctx => ctx is not null).ToList();

                            _logger.Info("Display process summary list");
                            _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_processSummaryListViewModelFactory(
                               _localNavigationComponentWithNavigationService,
                               new ReadOnlyObservableCollection<ProcessSummaryViewModel>(new ObservableCollection<ProcessSummaryViewModel>(_processContextSorter.Sort(processContexts!).Select(_processSummaryViewModelFactory))),
                               Observer.Create<ProcessSummaryViewModel>(processSummaryVm =>
                                   _linkItemPlanViewerEventListener.OnItemSelected(processSummaryVm.Context))));
                            break;
                        case SubcategoryType.Issue:
                            var issueContexts = group.Select(elt => elt.Context).OfType<IIssueContext>().Where(ctx => ctx is not null).ToList();
                            _logger.Info("Display issue summary list");
                            _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_issueSummaryListViewModelFactory(
                                _localNavigationComponentWithNavigationService,
                                new ReadOnlyObservableCollection<IssueSummaryViewModel>(new ObservableCollection<IssueSummaryViewModel>(_issueContextSorter.Sort(issueContexts!).Select(_issueSummaryViewModelFactory))),
                                Observer.Create<IssueSummaryViewModel>(issueSummaryVm =>
                                    _linkItemPlanViewerEventListener.OnItemSelected(issueSummaryVm.Context))));
                            break;
                        default:
                            _logger.Error($"Unsupported SubcategoryType {subcategory?.SubcategoryType}");
                            break;
                    }
                }).DisposeWith(_disposables);

                // The subscription above is in place before the picker is shown.
                _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(subcategoryPicker);
            }
        }

        /// <summary>
        /// Turns the observer callbacks of the add-item selection view into a task. A chosen result
        /// completes it with that result's subcategory, which may be null; completion without a
        /// choice pops the view and cancels the task.
        /// </summary>
        private Task<ISubcategory?> PickSubcategoryAsync(ILocationContext locationContext)
        {
            // TrySet calls mean only the first outcome counts; a completion that follows a choice
            // still pops the view but leaves the result unchanged.
            var tcs = new TaskCompletionSource<ISubcategory?>();

            // Clears the local navigation stack first, so the selection view becomes its only
            // page.
            _localNavigationComponentWithNavigationService.ClearNavigationStackCommand.Execute();
            _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_planViewerSelectItemToAddViewModelFactory(locationContext, Observer.Create<PlanViewerItemToAddSelectionResult>(result =>
                       tcs.TrySetResult(result.Subcategory),
                       () =>
                       {
                           _localNavigationComponentWithNavigationService.PopNavigationStackAsync();
                           tcs.TrySetCanceled();
                       })));

            return tcs.Task;
        }

        #region IDisposable Support
        /// <summary>
        /// Set once Dispose(bool) has run, so later calls do nothing.
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// Standard dispose pattern. Only the owned composite is released; the inner delegate and
        /// the injected services are not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Releases the current drawing's subscriptions through the serial disposable,
                    // together with every picker subscription made in OnItemsSelected.
                    _disposables.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Ne modifiez pas ce code. Placez le code de nettoyage dans Dispose(bool disposing) ci-dessus.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
