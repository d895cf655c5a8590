/*
 * Shows one location's details on the plan viewer and lets the user start placing a new issue or
 * process item restricted to that location. The constructor stores the dependencies, takes
 * ownership of the local navigation component and the child detail view model, mirrors the
 * location's coordinates, and builds a back command and a permission-gated add command. The add
 * command pushes a select-item page on the main stack; when that page completes with a result,
 * this page is popped and the plan viewer controller starts placement. On activation with an empty
 * local stack, the issues and processes at the location are grouped by subcategory into a picker.
 * Picking a subcategory pushes an issue or process summary list whose report pops both pages and
 * starts placement.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Service.Category;
using Business.Contract.Service.Location;
using Business.Contract.Service.Permission.Location;
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Common.Query;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension;
using Presentation.Extension.Entity.Category;
using Presentation.Extension.Entity.Location;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.Location;
using Presentation.ViewModel.PlanViewer.Add;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.SummaryList;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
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

namespace Presentation.ViewModel.PlanViewer.Detail
{
    /// <summary>
    /// View model for one location's detail page: it hosts the location details plus a local
    /// navigation stack that starts on a subcategory picker, and it can start placing a new item at
    /// this location.
    /// </summary>
    public class PlanViewerLocationDetailViewModel : ContextualActivableBaseViewModel<ILocationContext>
    {
        #region Dependencies

        /// <summary>
        /// Main navigation stack, separate from the local one; it pops this page and hosts the
        /// select-item page and the summary lists.
        /// </summary>
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Receives StartAddingItem once a subcategory is chosen, always after the pages covering
        /// the plan have been popped.
        /// </summary>
        private readonly IPlanViewerController _planViewerController;

        /// <summary>
        /// Supplies the issue and process streams at this location that feed the subcategory
        /// picker.
        /// </summary>
        private readonly ILocationService _locationService;

        /// <summary>
        /// Captures the permission context, which the constructor narrows to this location before
        /// the create checks.
        /// </summary>
        private readonly IPermissionContextHelper _permissionContextHelper;

        /// <summary>
        /// Answers, as streams, whether CreateIssue and CreateProcess are allowed in the captured
        /// context.
        /// </summary>
        private readonly ILocationPermissionService _locationPermissionService;

        /// <summary>
        /// Called once in the constructor, with this page's context and the main navigation
        /// service.
        /// </summary>
        private readonly Func<ILocationContext, INavigationService, LocationDetailViewModel> _locationDetailViewModelFactory;

        /// <summary>
        /// Builds the picker on the local navigation component from the live subcategory collection
        /// and its options.
        /// </summary>
        private readonly Func<INavigationService, ReadOnlyObservableCollection<Picker.Category.SubcategoryPickerViewModel.SubcategoryWrapper>, Picker.Category.SubcategoryPickerViewModel.SubcategoryPickerOptions?, Picker.Category.SubcategoryPickerViewModel> _subcategoryPickerViewModelFactory;

        /// <summary>
        /// Builds the select-item page with an observer that receives each selection and then a
        /// completion signal.
        /// </summary>
        private readonly Func<ILocationContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel> _planViewerSelectItemToAddViewModelFactory;

        /// <summary>
        /// Builds the issue summary list; the observer it receives reports the chosen location
        /// context and subcategory, which starts placement.
        /// </summary>
        private readonly Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext SelectedLocationContext, ISubcategory SelectedSubcategory)>, IssueSummaryListViewModel> _issueSummaryListViewModelFactory;

        /// <summary>
        /// Same shape as the issue factory, used when the picked subcategory is a process
        /// subcategory.
        /// </summary>
        private readonly Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext SelectedLocationContext, ISubcategory SelectedSubcategory)>, ProcessSummaryListViewModel> _processSummaryListViewModelFactory;

        #endregion

        /// <summary>
        /// Local stack shown inside this page; it holds the picker, and its emptiness decides
        /// whether activation builds a new picker.
        /// </summary>
        private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;

        private readonly LocationDetailViewModel _locationDetailViewModel;

        /// <summary>
        /// Pops the main stack when invoked.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        /// <summary>
        /// Enabled only while at least one create permission is allowed for this location.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _addItemToLocationCommand;


        /// <summary>
        /// Commands and bindings are created here; the picker and the issue and process streams are
        /// only built in WhenActivated, once the local stack is empty.
        /// </summary>
        public PlanViewerLocationDetailViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ILocationContext locationContext,
            INavigationService navigationService,
            IPlanViewerController planViewerController,
            ILocationService locationService,
            ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService,
            IPermissionContextHelper permissionContextHelper,
            ILocationPermissionService locationPermissionService,
            Func<ILocationContext, INavigationService, LocationDetailViewModel> locationDetailViewModelFactory,
            Func<INavigationService, ReadOnlyObservableCollection<Picker.Category.SubcategoryPickerViewModel.SubcategoryWrapper>, Picker.Category.SubcategoryPickerViewModel.SubcategoryPickerOptions?, Picker.Category.SubcategoryPickerViewModel> subcategoryPickerViewModelFactory,
            Func<ILocationContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel> planViewerSelectItemToAddViewModelFactory,
            Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext SelectedLocationContext, ISubcategory SelectedSubcategory)>, IssueSummaryListViewModel> issueSummaryListViewModelFactory,
            Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext SelectedLocationContext, ISubcategory SelectedSubcategory)>, ProcessSummaryListViewModel> processSummaryListViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker, locationContext)
        {
            #region Argument check

            // AssertNotNull is applied to each listed argument before any field is assigned or any
            // subscription is made; its return value is discarded.
            _ = navigationService.AssertNotNull(nameof(navigationService));
            _ = planViewerController.AssertNotNull(nameof(planViewerController));
            _ = locationService.AssertNotNull(nameof(locationService));
            _ = localNavigationComponentWithNavigationService.AssertNotNull(nameof(localNavigationComponentWithNavigationService));
            _ = locationDetailViewModelFactory.AssertNotNull(nameof(locationDetailViewModelFactory));
            _ = subcategoryPickerViewModelFactory.AssertNotNull(nameof(subcategoryPickerViewModelFactory));

            #endregion

            // Fields are assigned before the child view model and the command lambdas are created,
            // because those read them.
            _navigationService = navigationService;
            _planViewerController = planViewerController;
            _locationService = locationService;
            _permissionContextHelper = permissionContextHelper;
            _locationPermissionService = locationPermissionService;
            _locationDetailViewModelFactory = locationDetailViewModelFactory;
            _subcategoryPickerViewModelFactory = subcategoryPickerViewModelFactory;
            _planViewerSelectItemToAddViewModelFactory = planViewerSelectItemToAddViewModelFactory;
            _issueSummaryListViewModelFactory = issueSummaryListViewModelFactory;
            _processSummaryListViewModelFactory = processSummaryListViewModelFactory;

            // Both the local navigation component and the child detail view model are disposed
            // with this view model, so it owns them.
            _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService.DisposeWith(Disposables);
            // The child uses the main navigation service, not the local component, so pages it
            // pushes cover this whole page.
            _locationDetailViewModel = _locationDetailViewModelFactory(Context, _navigationService).DisposeWith(Disposables);

            // Coordinates track the context's location and are set on the main thread, because
            // bound views read them there.
            this.WhenAnyValue(x => x.Context.Location.Coordinates)
                .BindTo(this, t => t.Coordinates, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            // The command's task is the pop itself, so the command counts as executing until the
            // pop has finished.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                // The event is recorded before the pop starts, so it is logged even if the pop
                // fails.
                EventTracker.UserEvent("Back");

                // Pops the top of the main stack, with no reference to a particular page.
                return _navigationService.PopNavigationStackAsync();
            })
                                          .HandleException(this);

            // Permission
            var permissionContext = _permissionContextHelper.CaptureContext()
                                                            .WithLocationContext(Context)
                                                            .DisposeWith(Disposables);

            // Adding is enabled if either the CreateIssue or the CreateProcess action is allowed; the
            // combined stream emits only after both permission streams have emitted once.
            var canAddItemToLocationObservable = _locationPermissionService.IsActionAllowed(LocationPermissionAction.CreateIssue, permissionContext)
                                                                           .CombineLatest(_locationPermissionService.IsActionAllowed(LocationPermissionAction.CreateProcess, permissionContext), (ci, cp) => ci || cp);

            // For example, CreateIssue false and CreateProcess true gives true, so the command is
            // enabled. The returned task is the push, so the command stops executing once the
            // select-item page is shown, not when the selection ends.
            _addItemToLocationCommand = ReactiveCommand.CreateFromTask(() =>
            {
                // Recorded on every execution, including ones that end without a selection.
                EventTracker.UserEvent("Add item to location");

                // Shared by the observer's two callbacks: written by OnNext, read at completion,
                // and still null if the page completes without emitting.
                PlanViewerItemToAddSelectionResult? selectionResult = null;
                // Runs when the select-item page completes. The first pop always removes that
                // page, even when nothing was selected.
                async Task EndOperationAsync()
                {
                    // Awaited before the context is read, so the second pop below only begins
                    // after the select-item page is gone.
                    await _navigationService.PopNavigationStackAsync();

                    // The null-conditional read covers a missing Context as well as a missing
                    // location at completion time.
                    var location = Context?.Location;
                    // With no selection, or with the location gone from the context, the method
                    // stops after the first pop and nothing is placed.
                    if (selectionResult != null && location != null)
                    {
                        // Only the first four arguments are passed to From below, so its defaults
                        // apply: the profile stays changeable, the location cannot be changed, and
                        // no selection step is skipped.
                        var subcategory = selectionResult.Value.Subcategory;

                        // ToLogString gives the subcategory's log form for the event text.
                        EventTracker.UserEvent($"Subcategory picked: {subcategory.ToLogString()}");

                        // The second pop removes this detail page, so the plan is visible before
                        // placement starts.
                        await _navigationService.PopNavigationStackAsync();

                        // The location is both the only allowed location and the preselected one,
                        // so placement is fixed to this location.
                        _planViewerController.StartAddingItem(PlanViewerItemCreationOptions.From(subcategory,
                            new ILocation[] { location },
                            null,
                            location));
                    }
                }

                // The page reports through an observer: each result overwrites the previous one,
                // and only completion ends the operation. The page is built lazily inside the
                // push.
                return _navigationService.PushToNavigationStackAsync(() => _planViewerSelectItemToAddViewModelFactory(Context, Observer.Create<PlanViewerItemToAddSelectionResult>(result =>
                {
                    // Only the last result before completion is used.
                    selectionResult = result;
                }, () => EndOperationAsync().Forget())));
            }, canAddItemToLocationObservable.ObserveOn(SchedulerProvider.MainThreadScheduler))
                                            .HandleException(this);
        }

        /// <summary>
        /// Written only by the constructor's binding; the Reactive attribute raises change
        /// notifications so bound views refresh.
        /// </summary>
        [Reactive] public PointD Coordinates { get; private set; }

        #region Child view models

        /// <summary>
        /// Owned by this view model and disposed with it.
        /// </summary>
        public LocationDetailViewModel LocationDetailViewModel => _locationDetailViewModel;

        /// <summary>
        /// Exposed as ILocalNavigationComponent rather than the combined type stored in the field.
        /// </summary>
        public ILocalNavigationComponent LocalNavigationComponent => _localNavigationComponentWithNavigationService;

        #endregion

        #region Commands

        /// <summary>
        /// Its can-execute stream is observed on the main thread before ReactiveUI reads it.
        /// </summary>
        public ReactiveCommand<Unit, Unit> AddItemToLocationCommand => _addItemToLocationCommand;

        /// <summary>
        /// Pops the main stack; see the constructor.
        /// </summary>
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        #endregion

        /// <summary>
        /// Runs on every activation; the base setup runs first, and the picker is built only when
        /// the local stack is empty.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Building the picker only when the local stack is empty keeps reactivation, for
            // example after returning from a summary list, from pushing a second picker or adding
            // more subscriptions.
            if (!_localNavigationComponentWithNavigationService.NavigationStack.Any())
            {
                // Clear current navigation stack
                Observable.Return(Unit.Default)
                          .InvokeCommand(this, t => t._localNavigationComponentWithNavigationService.ClearNavigationStackCommand);

                // Both the issue and process subscriptions are bound to the activation's
                // disposables, so they stop when the page deactivates.
                _locationService.ObserveIssues(Context.Location, TimeSpan.FromMilliseconds(250))
                                .BindToSourceList(out var issuesSourceList)
                                .Subscribe()
                                .DisposeWith(disposables);

                // Mirrors the process stream into a second source list with the same lifetime as
                // the issue list, ending at deactivation.
                _locationService.ObserveProcesses(Context.Location, TimeSpan.FromMilliseconds(250))
                                .BindToSourceList(out var processesSourceList)
                                .Subscribe()
                                .DisposeWith(disposables);

                // Each subcategory becomes one picker entry, and its count covers the issues and
                // processes that share it. For example, 3 issues and 2 processes in one
                // subcategory give one entry with count 5. Grouping uses the subcategory's own
                // equality.
                issuesSourceList.Connect()
                                .Transform(i => i.Issue.IssueTemplate.Subcategory)
                                .Merge(processesSourceList.Connect()
                                                          .Transform(p => p.Process.ProcessTemplate.Subcategory))
                                .GroupOn(s => s)
                                .Transform(g => new Picker.Category.SubcategoryPickerViewModel.SubcategoryWrapper(g.GroupKey, g.List.Count))
                                .Bind(out var subcategories, 25)
                                .Subscribe()
                                .DisposeWith(Disposables);

                // Create picker
                var subcategoryPickerViewModel = _subcategoryPickerViewModelFactory(_localNavigationComponentWithNavigationService,
                                                                                    subcategories,
                                                                                    Picker.Category.SubcategoryPickerViewModel.SubcategoryPickerOptions.From());

                // The picker can report more than once; each Set result pushes a new summary list,
                // and this subscription lasts as long as the view model.
                subcategoryPickerViewModel.ActionObservable
                                          .Subscribe(result =>
                                          {
                                              // A cancelled or dismissed picker does nothing.
                                              if (result.Action != DataInputResultAction.Set)
                                              {
                                                  return;
                                              }

                                              // Value holds the picked subcategory; its
                                              // SubcategoryType chooses which summary list is
                                              // built.
                                              var selectedSubcategory = result.Value;

                                              // The summary list observers use this variable,
                                              // which is assigned before they can run, to pop the
                                              // correct page.
                                              INavigableViewModel? summaryListViewModel = null;
                                              // A subcategory that is neither a process nor an
                                              // issue leaves this null, and null is still passed
                                              // to the push below.
                                              if (selectedSubcategory.SubcategoryType == SubcategoryType.Process)
                                              {
                                                  // Logged before the list is built, using the
                                                  // subcategory's log form.
                                                  EventTracker.UserEvent($"Showing process summary list for subcategory {selectedSubcategory.ToLogString()}");

                                                  // The list gets the main navigation service, so it
                                                  // and the pops in its observer act on the main
                                                  // stack.
                                                  summaryListViewModel = _processSummaryListViewModelFactory(_navigationService,
                                                                                                             Context,
                                                                                                             selectedSubcategory,
                                                                                                             Observer.Create<(ILocationContext SelectedLocationContext, ISubcategory SelectedSubcategory)>(async x =>
                                                                                                             {
                                                                                                                 // The location context reported by the list is used
                                                                                                                 // for placement, not this page's Context.
                                                                                                                 var (locationContext, subcategory) = x;
                                                                                                                 // The summary list is popped first, then this page,
                                                                                                                 // both without animation, so that placement starts
                                                                                                                 // on the bare plan.
                                                                                                                 await _navigationService.PopNavigationStackAsync(summaryListViewModel,
                                                                                                                                                                  false);
                                                                                                                 await _navigationService.PopNavigationStackAsync(this,
                                                                                                                                                                  false);

                                                                                                                 // Only process placement skips the item profile
                                                                                                                 // picker when a single profile exists.
                                                                                                                 _planViewerController.StartAddingItem(PlanViewerItemCreationOptions.From(subcategory,
                                                                                                                     new ILocation[] { locationContext.Location },
                                                                                                                     null,
                                                                                                                     locationContext.Location,
                                                                                                                     skipItemProfileSelectionIfOnlyOne: true));
                                                                                                             }));
                                              }
                                              else if (selectedSubcategory.SubcategoryType == SubcategoryType.Issue)
                                              {
                                                  // Logged before the issue list is built, mirroring
                                                  // the process branch.
                                                  EventTracker.UserEvent($"Showing issue summary list for subcategory {selectedSubcategory.ToLogString()}");

                                                  // Built like the process list, with the same pop
                                                  // order in its observer; only the options passed to
                                                  // StartAddingItem differ.
                                                  summaryListViewModel = _issueSummaryListViewModelFactory(_navigationService,
                                                                                                           Context,
                                                                                                           selectedSubcategory,
                                                                                                           Observer.Create<(ILocationContext SelectedLocationContext, ISubcategory SelectedSubcategory)>(async x =>
                                                                                                           {
                                                                                                               var (locationContext, subcategory) = x;
                                                                                                               // The list is popped by reference, without
                                                                                                               // animation, before this page.
                                                                                                               await _navigationService.PopNavigationStackAsync(summaryListViewModel,
                                                                                                                                                                false);
                                                                                                               await _navigationService.PopNavigationStackAsync(this,
                                                                                                                                                                false);

                                                                                                               // Unlike the process branch,
                                                                                                               // skipItemProfileSelectionIfOnlyOne keeps From's
                                                                                                               // default of false, so the profile step is shown
                                                                                                               // even when only one profile exists.
                                                                                                               _planViewerController.StartAddingItem(PlanViewerItemCreationOptions.From(subcategory,
                                                                                                                   new ILocation[] { locationContext.Location },
                                                                                                                   null,
                                                                                                                   locationContext.Location));
                                                                                                           }));
                                              }

                                              // Summary lists go on the main navigation stack, not
                                              // the local one, so they cover this whole page.
                                              _navigationService.PushToNavigationStackAsync(summaryListViewModel,
                                                                                            autoDisposeViewModel: true);
                                          })
                                          .DisposeWith(Disposables);

                // Navigate to subcategory selection page by default
                _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(subcategoryPickerViewModel,
                                                                                          autoDisposeViewModel: true);
            }
        }
    }
}
