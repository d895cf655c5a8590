/*
 * Lets the user pick issues and processes on a plan drawing and link them to a link field. The
 * plan viewer reports added, removed and tapped items back through the listener interface; added
 * and removed items go into the base class's SelectedItemsSourceCache, keyed by the GetId string.
 * On first activation, the local navigation of SelectedItemsViewModel gets one of two screens.
 * With a preset subcategory it shows a selected-item list for that type; without one it shows a
 * subcategory picker fed by live per-subcategory counts, which then opens the matching list. Each
 * activation restores the drawing once and keeps the selected-count title current. LinkItemsAsync
 * finally splits the selection into issues and processes for the link field controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.LinkField.Add.Item;
using Presentation.ViewModel.Picker.Category;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Add;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.Process.Summary;
using ReactiveUI;

namespace Presentation.ViewModel.LinkField.Add
{
    public class LinkItemFromPlanViewerViewModel : BaseLinkItemViewModel<IPlanViewerItemContext>, ILinkItemPlanViewerEventListener
    {
        /// <summary>
        /// Set only inside the drawing-resolution callback, so the saved drawing and location are
        /// navigated to once. Activations that happen before resolution finishes each start another
        /// resolution.
        /// </summary>
        private bool _drawingContextRestored;

        /// <summary>
        /// Created in the constructor with this instance as its event listener and disposed with
        /// this view model. AddItemCommand and PickSubcategoryAsync reach the controller and
        /// drawing through it.
        /// </summary>
        private readonly PlanViewerViewModel _planViewerViewModel;

        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;

        private readonly ILinkItemSelectedListener<IIssue> _issueLinkItemSelectedListener;

        private readonly ILinkItemSelectedListener<IProcess> _processLinkItemSelectedListener;

        private readonly IPlanViewerNavigationService _planViewerNavigationService;

        private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;

        /// <summary>
        /// Fixed for the view model's lifetime. A non-null Subcategory skips both subcategory
        /// picking paths, and AllowLinkingExistingItems alone decides whether
        /// LinkExistingItemsCommand can run.
        /// </summary>
        private readonly LinkingOptions _options;

        /// <summary>
        /// Called once, in the constructor, with this view model as the
        /// ILinkItemPlanViewerEventListener argument.
        /// </summary>
        private readonly Func<ILinkItemPlanViewerEventListener, LinkFieldWrapper, IPlanViewerNavigationService, ISubcategory,
            ILocalNavigationComponentWithNavigationService, PlanViewerViewModel> _planViewerViewModelFactory;

        /// <summary>
        /// Builds the picker that PickSubcategoryAsync pushes. The observer passed in completes or
        /// cancels the pending subcategory task.
        /// </summary>
        private readonly Func<IDrawingContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel>
            _planViewerSelectItemToAddViewModelFactory;

        private readonly Func<ILocalNavigationComponentWithNavigationService, IObservable<IChangeSet<IssueSummaryViewModel>>,
            IObserver<IssueSummaryViewModel>, BaseSelectedItemListViewModel<IssueSummaryViewModel>.SelectedItemListOptions?, SelectedIssueListViewModel>
            _selectedIssueListViewModelFactory;

        private readonly Func<IIssueContext, IssueSummaryViewModel> _issueSummaryViewModelFactory;

        private readonly Func<ILocalNavigationComponentWithNavigationService, IObservable<IChangeSet<ProcessSummaryViewModel>>,
            IObserver<ProcessSummaryViewModel>, BaseSelectedItemListViewModel<ProcessSummaryViewModel>.SelectedItemListOptions?, SelectedProcessListViewModel>
            _selectedProcessListViewModelFactory;

        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;

        private readonly Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel>
            _subcategoryPickerViewModelFactory;

        private readonly Func<SelectedItemsViewModel> _selectedItemsViewModelFactory;

        private readonly ReactiveCommand<Unit, Unit> _addItemCommand;

        private readonly ReactiveCommand<Unit, Unit> _linkExistingItemsCommand;

        /// <summary>
        /// Its LocalNavigationComponentWithNavigationService hosts the picker and list screens
        /// pushed on first activation. Its SelectedCountTitle receives the count text bound in
        /// WhenActivated.
        /// </summary>
        private readonly SelectedItemsViewModel _selectedItemsViewModel;

        public LinkItemFromPlanViewerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, INavigationService navigationService, LinkFieldWrapper linkFieldWrapper,
            ILinkFieldService<LinkFieldWrapper> linkFieldService,
            ILinkItemSelectedListener<IIssue> issueLinkItemSelectedListener,
            ILinkItemSelectedListener<IProcess> processLinkItemSelectedListener,
            IPlanViewerNavigationService planViewerNavigationService,
            ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService,
            Func<ILinkItemPlanViewerEventListener, LinkFieldWrapper, IPlanViewerNavigationService, ISubcategory, ILocalNavigationComponentWithNavigationService, PlanViewerViewModel>
                planViewerViewModelFactory,
            Func<IDrawingContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel> planViewerSelectItemToAddViewModelFactory,
            Func<ILocalNavigationComponentWithNavigationService, IObservable<IChangeSet<IssueSummaryViewModel>>, IObserver<IssueSummaryViewModel>,
                BaseSelectedItemListViewModel<IssueSummaryViewModel>.SelectedItemListOptions?, SelectedIssueListViewModel> selectedIssueListViewModelFactory, Func<IIssueContext, IssueSummaryViewModel> issueSummaryViewModelFactory,
            Func<ILocalNavigationComponentWithNavigationService, IObservable<IChangeSet<ProcessSummaryViewModel>>, IObserver<ProcessSummaryViewModel>,
                BaseSelectedItemListViewModel<ProcessSummaryViewModel>.SelectedItemListOptions?, SelectedProcessListViewModel> selectedProcessListViewModelFactory, Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel>
                subcategoryPickerViewModelFactory,
            Func<SelectedItemsViewModel> selectedItemsViewModelFactory, LinkingOptions? options = null) :
            base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, linkFieldWrapper)
        {
            linkFieldService.AssertNotNull(nameof(linkFieldService));
            issueLinkItemSelectedListener.AssertNotNull(nameof(issueLinkItemSelectedListener));
            processLinkItemSelectedListener.AssertNotNull(nameof(processLinkItemSelectedListener));
            planViewerNavigationService.AssertNotNull(nameof(planViewerNavigationService));
            localNavigationComponentWithNavigationService.AssertNotNull(nameof(localNavigationComponentWithNavigationService));
            planViewerViewModelFactory.AssertNotNull(nameof(planViewerViewModelFactory));
            planViewerSelectItemToAddViewModelFactory.AssertNotNull(nameof(planViewerSelectItemToAddViewModelFactory));
            selectedIssueListViewModelFactory.AssertNotNull(nameof(selectedIssueListViewModelFactory));
            issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            selectedProcessListViewModelFactory.AssertNotNull(nameof(selectedProcessListViewModelFactory));
            processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            subcategoryPickerViewModelFactory.AssertNotNull(nameof(subcategoryPickerViewModelFactory));
            selectedItemsViewModelFactory.AssertNotNull(nameof(selectedItemsViewModelFactory));

            _linkFieldService = linkFieldService;
            _issueLinkItemSelectedListener = issueLinkItemSelectedListener;
            _processLinkItemSelectedListener = processLinkItemSelectedListener;
            _planViewerNavigationService = planViewerNavigationService;
            _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService;
            _planViewerViewModelFactory = planViewerViewModelFactory;
            _planViewerSelectItemToAddViewModelFactory = planViewerSelectItemToAddViewModelFactory;
            _selectedIssueListViewModelFactory = selectedIssueListViewModelFactory;
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory;
            _selectedProcessListViewModelFactory = selectedProcessListViewModelFactory;
            _processSummaryViewModelFactory = processSummaryViewModelFactory;
            _subcategoryPickerViewModelFactory = subcategoryPickerViewModelFactory;
            _selectedItemsViewModelFactory = selectedItemsViewModelFactory;
            // With no options, Subcategory is null and linking existing items is allowed.
            _options = options ?? LinkingOptions.Default();

            _planViewerViewModel = _planViewerViewModelFactory(this, LinkFieldWrapper, _planViewerNavigationService, _options.Subcategory,
                _localNavigationComponentWithNavigationService).DisposeWith(Disposables);

            _selectedItemsViewModel = _selectedItemsViewModelFactory().DisposeWith(Disposables);

            // Adding is enabled only while the plan viewer control is in Browsing mode. The mode
            // subscription is deferred to first activation, with false as the starting value, so
            // the command stays disabled until the view is activated.
            var canExecuteCommand = this.DeferObservableSubscriptionToFirstActivation(() =>
                this.WhenAnyValue(x => x.PlanViewerViewModel.PlanViewerControlViewModel.Mode)
                    .Select(m => m == PlanViewerControlViewModel.PlanViewerMode.Browsing),
                false, SchedulerProvider.MainThreadScheduler, true);

            _addItemCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Add item");

                // A preset subcategory wins; otherwise the user chooses one. If the picker
                // completes without a result, PickSubcategoryAsync's task is cancelled, so this
                // await throws instead of returning null.
                ISubcategory? subcategory = _options.Subcategory != null ? _options.Subcategory : await PickSubcategoryAsync();

                // Covers a picker result whose Subcategory is null; nothing is started on the plan
                // in that case.
                if (subcategory == null) { return; }

                // Puts the plan viewer into item-creation mode for the chosen subcategory. The new
                // item comes back later through OnItemAdded.
                PlanViewerViewModel
                    .PlanViewerControlViewModel
                    .PlanViewerController
                    .StartAddingItem(PlanViewerItemCreationOptions
                            .From(subcategory));
            }, canExecuteCommand).HandleException(this);

            _linkExistingItemsCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Linking existing items");

                // This screen is popped first, and only then is linking handed to the link field
                // service in ExistingItems mode with the same optional subcategory.
                await NavigationService.PopNavigationStackAsync(false);

                await _linkFieldService.LinkItemToFieldAsync(LinkFieldWrapper,
                    LinkFieldItemLinkingOptions.From(_options.Subcategory, LinkItemMode.ExistingItems));
            }, Observable.Return(_options.AllowLinkingExistingItems)).HandleException(this);
        }

        public PlanViewerViewModel PlanViewerViewModel => _planViewerViewModel;

        public SelectedItemsViewModel SelectedItemsViewModel => _selectedItemsViewModel;

        public ReactiveCommand<Unit, Unit> AddItemCommand => _addItemCommand;

        public ReactiveCommand<Unit, Unit> LinkExistingItemsCommand => _linkExistingItemsCommand;

        void ILinkItemPlanViewerEventListener.OnItemAdded(IPlanViewerItemContext itemContext)
        {
            // Adding with AddOrUpdate means a second report for the same GetId key replaces the
            // entry instead of duplicating it.
            Logger.Debug("OnProcessAdded " + GetId(itemContext));

            SelectedItemsSourceCache.Edit(l => l.AddOrUpdate(itemContext));
        }

        void ILinkItemPlanViewerEventListener.OnItemRemoved(IPlanViewerItemContext itemContext)
        {
            var id = GetId(itemContext);
            Logger.Debug("OnProcessRemoved " + id);

            // Removal uses the GetId string, so it only finds entries whose key was built the same
            // way. For example, an issue with Id 7 is stored and removed under "Issue_7".
            SelectedItemsSourceCache.Edit(l => l.RemoveKey(id));
        }

        void ILinkItemPlanViewerEventListener.OnItemSelected(IPlanViewerItemContext itemContext)
        {
            Logger.Debug($"OnProcessSelected {GetId(itemContext)}");

            // Taps on the plan go through the base class's ToggleItemSelectionCommand, the same
            // path the list screens use, instead of changing the cache directly.
            Observable.Return(itemContext).InvokeCommand(this, t => t.ToggleItemSelectionCommand);
        }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // With a preset subcategory, the list for its type is the root of the local stack, so
            // canPopNavigationStack is false. A subcategory of any other type pushes nothing.
            if (_options.Subcategory != null)
            {
                if (_options.Subcategory.SubcategoryType == SubcategoryType.Issue)
                {
                    // Present the list with subcategory already selected
                    PresentSelectedIssueList(
                        SelectedItemsSourceCache.Connect(ctx => ctx is IIssueContext).RemoveKey(),
                        canPopNavigationStack: false);
                    return;
                }

                if (_options.Subcategory.SubcategoryType == SubcategoryType.Process)
                {
                    // Present the list with subcategory already selected
                    PresentSelectedProcessList(
                        SelectedItemsSourceCache.Connect(ctx => ctx is IProcessContext).RemoveKey(),
                        canPopNavigationStack: false);
                    return;
                }
            }
            else
            {
                var localNavigationService = SelectedItemsViewModel.LocalNavigationComponentWithNavigationService;

                // Recomputes the picker's rows on the task pool each time the selection changes.
                // Items are grouped by the subcategory of their issue or process template and
                // compared by subcategory Id. Items with no issue, no process or another context
                // type fall into a null-key group. For example, two issues of subcategory A and
                // one process of subcategory B give the rows (A, 2) and (B, 1).
                SelectedItemsSourceCache
                    .Connect()
                    .RemoveKey()
                    .ToCollection()
                    .ObserveOn(SchedulerProvider.TaskPoolScheduler)
                    .Select(items => items.GroupBy(
                                            ctx =>
                                            {
                                                if (ctx is IIssueContext issueCtx)
                                                {
                                                    return issueCtx.Issue?.IssueTemplate.Subcategory;
                                                }

                                                if (ctx is IProcessContext processCtx)
                                                {
                                                    return processCtx.Process?.ProcessTemplate.Subcategory;
                                                }

                                                return null;
                                            }, LambdaEqualityComparer.Create<ISubcategory, string?>(s => s?.Id))
                                        .Select(g =>
                                            new SubcategoryPickerViewModel.SubcategoryWrapper(g.Key, g.Count()))
                    )
                    .BindToSourceList(out var subcategoryWrapperListSource)
                    .Subscribe()
                    .DisposeWith(Disposables);

                // The same rows are re-bound on the main thread into the read-only collection the
                // picker displays.
                subcategoryWrapperListSource
                    .Connect()
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Bind(out var subcategoryWrapperCollection)
                    .Subscribe()
                    .DisposeWith(Disposables);

                // The picker is built with SubcategoryPickerOptions.From(false) and lives until
                // this view model is disposed.
                var subcategoryPickerViewModel = _subcategoryPickerViewModelFactory(localNavigationService,
                        subcategoryWrapperCollection,
                        SubcategoryPickerViewModel.SubcategoryPickerOptions.From(false))
                    .DisposeWith(Disposables);

                subcategoryPickerViewModel.ActionObservable.Subscribe(result =>
                {
                    // Only a Set result opens a list; any other action leaves the picker showing.
                    if (result.Action != DataInputResultAction.Set) { return; }

                    var subcategory = result.Value;

                    // The list shows only selected items whose template subcategory Id equals the
                    // picked one. canPopNavigationStack is true because the list sits above the
                    // picker and the user can go back to it.
                    if (subcategory.SubcategoryType == SubcategoryType.Issue)
                    {
                        PresentSelectedIssueList(
                            SelectedItemsSourceCache
                                .Connect(ctx => ctx is IIssueContext issueCtx
                                                && issueCtx.Issue?.IssueTemplate.Subcategory.Id == subcategory?.Id)
                                .RemoveKey(),
                            canPopNavigationStack: true);
                        return;
                    }

                    if (subcategory.SubcategoryType == SubcategoryType.Process)
                    {
                        PresentSelectedProcessList(
                            SelectedItemsSourceCache
                                .Connect(ctx => ctx is IProcessContext processCtx
                                                && processCtx.Process?.ProcessTemplate.Subcategory.Id == subcategory?.Id)
                                .RemoveKey(),
                            canPopNavigationStack: true);
                    }
                }).DisposeWith(Disposables);

                // Started without awaiting, so first activation does not wait for the push to
                // finish.
                _ = localNavigationService.PushToNavigationStackAsync(subcategoryPickerViewModel, true);
            }
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            if (!_drawingContextRestored)
            {
                // Resolves the saved drawing context and opens its drawing at the saved location
                // with Action.None. This subscription is not added to the activation disposables.
                LinkFieldWrapper
                    .DrawingContextResolver
                    .ResolveItemContextAsync()
                    .ToObservable()
                    .Subscribe(drawingContext =>
                    {
                        _planViewerNavigationService.NavigateTo(drawingContext.Drawing, drawingContext.Location, Contract.Service.PlanViewer.Action.None);

                        _drawingContextRestored = true;
                    });
            }

            // StartWithEmpty makes the title appear at activation before any change arrives. The
            // count is read from the cache itself, not from the change set.
            SelectedItemsSourceCache
                .Connect()
                .StartWithEmpty()
                .Select(_ =>
                {
                    var selectedItemsCount = SelectedItemsSourceCache.Count;

                    // With a preset subcategory, one format string covers every count and includes
                    // the subcategory title.
                    if (_options.Subcategory != null)
                    {
                        return string.Format(
                            Strings.LinkFieldLinkItemFromPlanViewerItemWithSubcategorySelectedCountMessage,
                            selectedItemsCount,
                            _options.Subcategory.Title);
                    }

                    // Without a preset, counts 0 and 1 use the singular text, while 2 or more, for
                    // example 3, use the plural text.
                    if (selectedItemsCount <= 1)
                    {
                        return string.Format(
                            Strings.LinkFieldLinkItemFromPlanViewerItemNoSubcategorySingularSelectedCountMessage,
                            selectedItemsCount);
                    }

                    return string.Format(
                        Strings.LinkFieldLinkItemFromPlanViewerItemNoSubcategoryPluralSelectedCountMessage,
                        selectedItemsCount);

                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.SelectedItemsViewModel.SelectedCountTitle)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Items that are neither issues nor processes, or whose Issue or Process is null, are
        /// dropped. Issues are linked and awaited before processes. Both queries are lazy, so items
        /// is enumerated again whenever the controller enumerates them.
        /// </summary>
        protected override async Task LinkItemsAsync(IEnumerable<IPlanViewerItemContext> items)
        {
            var issues = items
                .Where(itemContext => itemContext is IIssueContext)
                .Select(itemContext => (itemContext as IIssueContext)?.Issue)
                .Where(issue => issue != null);

            var processes = items
                .Where(itemContext => itemContext is IProcessContext)
                .Select(itemContext => (itemContext as IProcessContext)?.Process)
                .Where(process => process != null);

            var linkFieldController = LinkFieldWrapper.LinkFieldController;

            await linkFieldController.LinkIssuesAsync(issues);
            await linkFieldController.LinkProcessesAsync(processes);
        }

        /// <summary>
        /// Builds the cache key by prefixing the entity Id with its kind, so an issue and a process
        /// with the same Id get different keys. A null entity gives just "Issue_" or "Process_".
        /// Any other context type gets the empty string, so all such items share one key.
        /// </summary>
        protected override string GetId(IPlanViewerItemContext itemContext)
        {
            if (itemContext is IIssueContext issueCtx)
            {
                return "Issue_" + issueCtx.Issue?.Id;
            }

            if (itemContext is IProcessContext processCtx)
            {
                return "Process_" + processCtx.Process?.Id;
            }

            return string.Empty;
        }

        /// <summary>
        /// Forwards the newly selected issue or process to its typed listener. Other context types
        /// are ignored.
        /// </summary>
        protected override void OnItemSelected(IPlanViewerItemContext itemContext)
        {
            if (itemContext is IIssueContext issueCtx)
            {
                _issueLinkItemSelectedListener.OnItemSelected(issueCtx.Issue);
                return;
            }

            if (itemContext is IProcessContext processCtx)
            {
                _processLinkItemSelectedListener.OnItemSelected(processCtx.Process);
            }
        }

        /// <summary>
        /// Mirrors OnItemSelected for deselection; the issue branch returns early so only one
        /// listener is told.
        /// </summary>
        protected override void OnItemDeselected(IPlanViewerItemContext itemContext)
        {
            if (itemContext is IIssueContext issueCtx)
            {
                _issueLinkItemSelectedListener.OnItemDeselected(issueCtx.Issue);
                return;
            }

            if (itemContext is IProcessContext processCtx)
            {
                _processLinkItemSelectedListener.OnItemDeselected(processCtx.Process);
            }
        }

        /// <summary>
        /// Turns the picker screen into an awaitable result. The local stack is cleared first so
        /// the picker becomes its only screen. The picker is given the current drawing's context.
        /// OnNext completes the task with the chosen subcategory. Completing without a value pops
        /// the stack and cancels the task. Because both calls use TrySet, the first outcome wins
        /// and later calls are ignored.
        /// </summary>
        private Task<ISubcategory?> PickSubcategoryAsync()
        {
            var tcs = new TaskCompletionSource<ISubcategory?>();

            _localNavigationComponentWithNavigationService.ClearNavigationStackCommand.Execute();

            _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_planViewerSelectItemToAddViewModelFactory(
                PlanViewerViewModel.PlanViewerControlViewModel.Drawing.Context,
                Observer.Create<PlanViewerItemToAddSelectionResult>(result =>
                {
                    tcs.TrySetResult(result.Subcategory);
                }, () =>
                {
                    // The pop is not awaited; cancellation is signalled right after it starts.
                    _localNavigationComponentWithNavigationService.PopNavigationStackAsync(false);
                    tcs.TrySetCanceled();
                })), true);

            return tcs.Task;
        }

        /// <summary>
        /// Maps each selected issue context to a summary view model, dropping non-issue contexts.
        /// Each summary is disposed with this view model, not when it leaves the list. Tapping a
        /// summary toggles selection of its context through ToggleItemSelectionCommand, so it
        /// updates the same cache the plan viewer feeds.
        /// </summary>
        private void PresentSelectedIssueList(IObservable<IChangeSet<IPlanViewerItemContext>> itemObservable, bool canPopNavigationStack = false)
        {
            var localNavigationService = SelectedItemsViewModel.LocalNavigationComponentWithNavigationService;

            var selectedIssueListViewModel = _selectedIssueListViewModelFactory(localNavigationService, itemObservable
                .Transform(itemContext => (itemContext as IIssueContext)?.Let(ctx => _issueSummaryViewModelFactory(ctx).DisposeWith(Disposables)))
                .Where(vm => vm != null),
                Observer.Create<IssueSummaryViewModel>(
                    vm => Observable.Return(vm.Context).InvokeCommand((ICommand)ToggleItemSelectionCommand)),
                BaseSelectedItemListViewModel<IssueSummaryViewModel>.SelectedItemListOptions.From(
                    canPopNavigationStack));

            // The push is not awaited.
            localNavigationService.PushToNavigationStackAsync(selectedIssueListViewModel, true);
        }

        /// <summary>
        /// Process counterpart of PresentSelectedIssueList: same filtering, disposal and toggling,
        /// but with process contexts and summaries.
        /// </summary>
        private void PresentSelectedProcessList(IObservable<IChangeSet<IPlanViewerItemContext>> itemObservable, bool canPopNavigationStack = false)
        {
            var localNavigationService = SelectedItemsViewModel.LocalNavigationComponentWithNavigationService;

            var selectedProcessListViewModel = _selectedProcessListViewModelFactory(localNavigationService, itemObservable
                .Transform(itemContext => (itemContext as IProcessContext)?.Let(ctx => _processSummaryViewModelFactory(ctx).DisposeWith(Disposables)))
                .Where(vm => vm != null),
                Observer.Create<ProcessSummaryViewModel>(
                    vm => Observable.Return(vm.Context).InvokeCommand((ICommand)ToggleItemSelectionCommand)),
                BaseSelectedItemListViewModel<ProcessSummaryViewModel>.SelectedItemListOptions.From(
                    canPopNavigationStack));

            localNavigationService.PushToNavigationStackAsync(selectedProcessListViewModel, true);
        }

        /// <summary>
        /// Immutable settings for how linking starts. A non-null Subcategory skips subcategory
        /// picking and presets the list type, and AllowLinkingExistingItems gates
        /// LinkExistingItemsCommand.
        /// </summary>
        public readonly struct LinkingOptions
        {
            private LinkingOptions(ISubcategory? subcategory, bool allowLinkingExistingItem)
            {
                Subcategory = subcategory;
                AllowLinkingExistingItems = allowLinkingExistingItem;
            }

            public ISubcategory? Subcategory { get; }

            public bool AllowLinkingExistingItems { get; }

            /// <summary>
            /// Default means no preset subcategory and linking existing items allowed.
            /// </summary>
            public static LinkingOptions Default()
            {
                return From(null);
            }

            /// <summary>
            /// Both parameters are optional, so From() and Default() give the same options.
            /// </summary>
            public static LinkingOptions From(ISubcategory? subcategory = null, bool allowLinkingExistingItems = true)
            {
                return new LinkingOptions(subcategory, allowLinkingExistingItems);
            }
        }
    }
}
