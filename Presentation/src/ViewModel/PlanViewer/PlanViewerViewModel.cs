/*
 * Runs the plan viewer screen: it holds the control, navigation, search and filter child view
 * models and exposes commands for adding locations, choosing an item to add, repeating the last
 * created item ("quick add"), switching screen modes, showing the legend and going back. The
 * constructor wires the drawing title to navigation events and builds every command, whose enabled
 * state is derived from the control view model's Drawing, Mode, sessions and latest created
 * entity. The permission check behind adding a location is subscribed only on first activation.
 * OnFirstActivation then resets the mode on navigation and binds the quick-add icon. Child view
 * models, subscriptions and legends all end up in Disposables and are released with this view
 * model.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Service.Permission.Drawing;
using Business.Contract.Service.Permission;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension;
using Presentation.Implementation.Context;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.PlanViewer.Add;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Filter;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.PlanViewer.Legend;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using static Presentation.ViewModel.PlanViewer.Add.PlanViewerSelectItemToAddViewModel;
using static Presentation.ViewModel.PlanViewer.Control.PlanViewerControlViewModel;

namespace Presentation.ViewModel.PlanViewer
{
    public class PlanViewerViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Screen-level mode that drives which panel is shown; it is separate from the control view
        /// model's own PlanViewerMode, imported through the static using, which the add commands
        /// check instead.
        /// </summary>
        public enum PlanViewerMode
        {
            /// <summary>
            /// Browsing is the first member and so the default value, which means Mode starts as
            /// Browsing without being assigned in the constructor.
            /// </summary>
            Browsing,
            Searching,
            Filtering
        }

        /// <summary>
        /// Used only in OnFirstActivation to turn a category icon code into the quick-add icon.
        /// </summary>
        private readonly IFontBasedIconFactory _fontBasedIconFactory;

        private readonly PlanViewerSearchViewModel _planViewerSearchViewModel;
        private readonly IPlanViewerNavigationService _planViewerNavigationService;
        private readonly INavigationService _navigationService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IDrawingPermissionService _drawingPermissionService;

        /// <summary>
        /// Invoked on every DisplayLegendCommand execution, so each press yields a fresh legend
        /// instance.
        /// </summary>
        private readonly Func<PlanViewerLegendViewModel> _planViewerLegendViewModelFactory;

        /// <summary>
        /// Serves both as the exposed LocalNavigationComponent and as the stack the item selection
        /// screen is pushed onto and popped from.
        /// </summary>
        private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;
        /// <summary>
        /// Builds the item selection screen from the current drawing's context and an observer that
        /// receives the user's selection or a completion.
        /// </summary>
        private readonly
            Func<IDrawingContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel>
            _planViewerSelectItemToAddViewModelFactory;

        /// <summary>
        /// Builds the quick-add modal from the last location, its item profile and an observer on
        /// which the modal reports the chosen QuickAddItemAction.
        /// </summary>
        private readonly Func<ILocationContext, IItemProfile, IObserver<QuickAddItemAction>, PlanViewerQuickAddItemViewModel>
            _planViewerQuickAddItemViewModelFactory;

        private readonly PlanViewerControlViewModel _planViewerControlViewModel;
        private readonly PlanViewerNavigationViewModel _planViewerNavigationViewModel;
        private readonly PlanViewerFilterViewModel _planViewerFilterViewModel;
        private readonly ReactiveCommand<Unit, Unit> _displayLegendCommand;

        /// <summary>
        /// Feeds both the public DisplayLegend stream and the Scan subscription that disposes the
        /// previously shown legend.
        /// </summary>
        private readonly ISubject<PlanViewerLegendViewModel> _displayLegendSubject;

        private readonly ReactiveCommand<Unit, Unit> _addNewLocationCommand;
        private readonly ReactiveCommand<Unit, Unit> _addPlanViewerItemCommand;
        private readonly ReactiveCommand<Unit, Unit> _quickAddItemCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        /// <summary>
        /// Takes the target mode as its parameter and has no can-execute condition, so any mode can
        /// be set at any time.
        /// </summary>
        private readonly ReactiveCommand<PlanViewerMode, Unit> _setPlanViewerModeCommand;

        /// <summary>
        /// Set only from navigation events that carry a drawing, on the main thread.
        /// </summary>
        [Reactive]
        public string DrawingTitle { get; private set; }

        /// <summary>
        /// Changed by SetPlanViewerModeCommand, by BackCommand (to Browsing) and by every
        /// navigation event after first activation (to Browsing).
        /// </summary>
        [Reactive]
        public PlanViewerMode Mode { get; private set; }

        public PlanViewerControlViewModel PlanViewerControlViewModel => _planViewerControlViewModel;

        public PlanViewerNavigationViewModel PlanViewerNavigationViewModel => _planViewerNavigationViewModel;

        public PlanViewerSearchViewModel PlanViewerSearchViewModel => _planViewerSearchViewModel;

        public PlanViewerFilterViewModel PlanViewerFilterViewModel => _planViewerFilterViewModel;

        public ILocalNavigationComponent LocalNavigationComponent => _localNavigationComponentWithNavigationService;

        /// <summary>
        /// Bound in OnFirstActivation from the latest created entity's profile; stays null before
        /// first activation.
        /// </summary>
        [Reactive]
        public IFontBasedIcon QuickAddActionIcon { get; private set; }

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        public ReactiveCommand<Unit, Unit> AddLocationCommand => _addNewLocationCommand;

        public ReactiveCommand<Unit, Unit> AddPlanViewerItemCommand => _addPlanViewerItemCommand;

        public ReactiveCommand<Unit, Unit> QuickAddItemCommand => _quickAddItemCommand;

        public ReactiveCommand<PlanViewerMode, Unit> SetPlanViewerModeCommand => _setPlanViewerModeCommand;

        public ReactiveCommand<Unit, Unit> DisplayLegendCommand => _displayLegendCommand;

        /// <summary>
        /// AsObservable hides the subject so subscribers can read legends but cannot push their
        /// own.
        /// </summary>
        public IObservable<PlanViewerLegendViewModel> DisplayLegend => _displayLegendSubject.AsObservable();

        /// <summary>
        /// Field assignment order matters here: the filter view model must be stored before the
        /// control view model factory receives it, and the control view model and legend subject
        /// must exist before the commands and subscriptions that read them are built.
        /// </summary>
        public PlanViewerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFontBasedIconFactory fontBasedIconFactory,
            PlanViewerNavigationViewModel planViewerNavigationViewModel,
            PlanViewerSearchViewModel planViewerSearchViewModel,
            PlanViewerFilterViewModel planViewerFilterViewModel,
            IPlanViewerNavigationService planViewerNavigationService,
            Func<PlanViewerFilterViewModel, PlanViewerControlViewModel> planViewerControlViewModelFactory,
            INavigationService navigationService,
            IPermissionContextHelper permissionContextHelper,
            IDrawingPermissionService drawingPermissionService,
            Func<PlanViewerLegendViewModel> planViewerLegendViewModelFactory,
            ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService,
            Func<IDrawingContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel>
                planViewerSelectItemToAddViewModelFactory,
            Func<ILocationContext, IItemProfile, IObserver<QuickAddItemAction>, PlanViewerQuickAddItemViewModel>
                planViewerQuickAddItemViewModelFactory
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _fontBasedIconFactory = fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
            // Search and filter view models are taken as given and tied to this view model's
            // lifetime through Disposables.
            _planViewerSearchViewModel =
                planViewerSearchViewModel.DisposeWith(Disposables);
            _planViewerFilterViewModel =
                planViewerFilterViewModel.DisposeWith(Disposables);
            _planViewerNavigationService = planViewerNavigationService.AssertNotNull(nameof(planViewerNavigationService));
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _permissionContextHelper = permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            _drawingPermissionService = drawingPermissionService.AssertNotNull(nameof(drawingPermissionService));

            _planViewerNavigationViewModel =
                planViewerNavigationViewModel.AssertNotNull(nameof(planViewerNavigationViewModel))
                                             .DisposeWith(Disposables);
            _planViewerLegendViewModelFactory = planViewerLegendViewModelFactory.AssertNotNull(nameof(planViewerLegendViewModelFactory));
            _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService.AssertNotNull(nameof(localNavigationComponentWithNavigationService));
            _planViewerSelectItemToAddViewModelFactory = planViewerSelectItemToAddViewModelFactory.AssertNotNull(nameof(planViewerSelectItemToAddViewModelFactory));
            _planViewerQuickAddItemViewModelFactory = planViewerQuickAddItemViewModelFactory.AssertNotNull(nameof(planViewerQuickAddItemViewModelFactory));
            // The control view model is built from the filter view model so both share the same
            // filter state; it is disposed with this view model.
            _planViewerControlViewModel = planViewerControlViewModelFactory.Invoke(_planViewerFilterViewModel).DisposeWith(Disposables);
            // Created before the legend command and the Scan subscription at the end of the
            // constructor, both of which use it.
            _displayLegendSubject = new Subject<PlanViewerLegendViewModel>();

            // Navigation events without a drawing are ignored, so the title keeps the last
            // drawing's value until a new drawing arrives.
            _planViewerNavigationService.NavigationObservable
                                        .Select(n => n.Drawing)
                                        .Where(d => d != null)
                                        .Select(d => d.Title)
                                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                        .BindTo(this, t => t.DrawingTitle)
                                        .DisposeWith(Disposables);

            // No can-execute is given, so the legend can be opened at any time, even without a
            // drawing.
            _displayLegendCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent("Show plan viewer legend");
                // The legend is also added to Disposables so the last one shown is released with
                // this view model even though Scan only disposes predecessors.
                _displayLegendSubject.OnNext(_planViewerLegendViewModelFactory().DisposeWith(Disposables));
            });

            // Local function used only as the can-execute of the add-location command; it turns
            // the four conditions below into one boolean stream.
            IObservable<bool> CanExecuteWhenNoContextualSessions()
            {
                // Using a deferred observable subscription to make sure all other properties are initialized before
                return this.DeferObservableSubscriptionToFirstActivation(() =>
                {
                    // The permission context is captured once per first activation and reused;
                    // each new drawing is pushed into it with With before the permission query
                    // runs.
                    var permissionContext = _permissionContextHelper
                                            .CaptureContext()
                                            .DisposeWith(Disposables);

                    // All four inputs must hold: quick-add permission on the current drawing, no
                    // item placement session, no location session, and a drawing on screen.
                    // Starting either session therefore disables adding until it ends.
                    return Observable.CombineLatest(
                        this.WhenAnyValue(x => x._planViewerControlViewModel.Drawing)
                            .Select(drawingVm =>
                            {
                                // Drawing may be null while no drawing is shown; the null is
                                // passed on and the drawingAvailable input below keeps the result
                                // false in that case.
                                permissionContext.With(drawingVm?.Context.Drawing);
                                // IsActionAllowed yields an observable, and Switch keeps only the
                                // query for the newest drawing: if drawing A is replaced by B, a
                                // late answer for A is dropped. CombineLatest emits nothing until
                                // this permission stream has produced its first value.
                                return _drawingPermissionService.IsActionAllowed(
                                    DrawingPermissionAction.CreateQuickAdd,
                                    permissionContext);
                            })
                            .Switch(),
                        this.WhenAnyValue(x => x._planViewerControlViewModel.PlaceAndAddItemSession)
                            .Select(s => s == null),
                        this.WhenAnyValue(x => x._planViewerControlViewModel.AddLocationSession)
                            .Select(s => s == null),
                        this.WhenAnyValue(x => x._planViewerControlViewModel.Drawing)
                            .Select(s => s != null),
                        (permission, noIssueSession, noLocationSession, drawingAvailable) =>
                            permission && noIssueSession && noLocationSession && drawingAvailable);
                }, false, SchedulerProvider.MainThreadScheduler);
            }

            // Once a location or item placement session is running, the can-execute above turns
            // false, so this command cannot start a second session on top of it.
            _addNewLocationCommand = ReactiveCommand.Create(() =>
            {
                _planViewerControlViewModel.PlanViewerController.StartAddingLocation();
            }, CanExecuteWhenNoContextualSessions());

            // Enabled only while the control view model is browsing and a drawing is shown; that
            // same condition is what lets Drawing.Context be read below without a null check.
            _addPlanViewerItemCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Add plan viewer item");
                return _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(
                    _planViewerSelectItemToAddViewModelFactory.Invoke(_planViewerControlViewModel.Drawing.Context,
                                                                      Observer.Create<PlanViewerItemToAddSelectionResult>(
                                                                          result =>
                                                                          {
                                                                              // Starts placement with the selected subcategory and
                                                                              // the locations the selection allows, with no item
                                                                              // profile and no target location; the remaining
                                                                              // flags match those of the quick-add ChangeLocation
                                                                              // case.
                                                                              var subcategory = result.Subcategory;
                                                                              _planViewerControlViewModel.PlanViewerController
                                                                                                         .StartAddingItem(
                                                                                                             PlanViewerItemCreationOptions
                                                                                                                 .From(subcategory,
                                                                                                                     result.AllowedLocations,
                                                                                                                     null,
                                                                                                                     null,
                                                                                                                     false,
                                                                                                                     false,
                                                                                                                     true,
                                                                                                                     false));
                                                                          }, () =>
                                                                          {
                                                                              // Completion of the selection observer closes the
                                                                              // selection screen by popping the local navigation
                                                                              // stack.
                                                                              _localNavigationComponentWithNavigationService.PopNavigationStackAsync(false);
                                                                          })), true);
            }, Observable.CombineLatest(
                           this.WhenAnyValue(x => x.PlanViewerControlViewModel.Mode)
                               .Select(m => m == PlanViewerControlViewModel.PlanViewerMode.Browsing),
                           this.WhenAnyValue(x => x.PlanViewerControlViewModel.Drawing)
                               .Select(d => d != null),
                           (isBrowsingMode, isDrawingDisplayed) => isBrowsingMode && isDrawingDisplayed)
                       .ObserveOn(SchedulerProvider.MainThreadScheduler)
            ).HandleException(this);

            // Repeats or adjusts the last item creation: it reads the latest created entity's
            // drawing, location and profile, decides on creation options (directly, or through the
            // quick-add modal), and starts placement only when options were produced.
            _quickAddItemCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Quick add started");
                IPlanViewerControlDelegate planViewerControlDelegate =
                    _planViewerControlViewModel.PlanViewerControlDelegate;
                var planViewerController = _planViewerControlViewModel.PlanViewerController;
                // The command is only enabled while LatestCreatedEntityContext is non-null, so
                // Value is read here without a null check.
                var context = planViewerControlDelegate.LatestCreatedEntityContext.Value;
                var drawing = context.Drawing;
                var location = context.Location;
                var itemProfile = context.ItemProfile;
                // Stays null unless one of the branches below assigns it, and null means no
                // placement starts.
                IPlanViewerItemCreationOptions planViewerItemCreationOptions = null;
                // Custom positioning skips the modal and starts placing straight away with the
                // last location and profile.
                if (itemProfile.CustomPositioning)
                {
                    planViewerItemCreationOptions = PlanViewerItemCreationOptions.From(
                        itemProfile.Subcategory,
                        new[] { location },
                        itemProfile,
                        location,
                        false,
                        false,
                        true,
                        true);
                }
                else
                {
                    // Passed to the modal as its observer; this method then waits on the subject
                    // for the user's choice rather than on the modal presentation task.
                    var subject = new Subject<QuickAddItemAction>();
                    var planViewerQuickAddItemViewModel = _planViewerQuickAddItemViewModelFactory.Invoke(new LocationContext
                        {
                            Drawing = drawing,
                            Location = location
                        },
                        itemProfile,
                        subject);
                    // The modal receives a location context built from the last created entity's
                    // drawing and location together with its item profile.
                    _navigationService.PresentModalAsync(planViewerQuickAddItemViewModel, true);

                    // Waits for the first action the quick-add modal reports; if the subject
                    // completes without a value the default enum value is taken, which falls
                    // through to the default case unless it equals one of the handled actions.
                    var modalResult = await subject.FirstOrDefaultAsync();
                    switch (modalResult)
                    {
                        // Changing location keeps the profile but clears the allowed locations and
                        // the target location so the user picks again.
                        case QuickAddItemAction.ChangeLocation:
                            planViewerItemCreationOptions = PlanViewerItemCreationOptions.From(
                                itemProfile.Subcategory,
                                null,
                                itemProfile,
                                null,
                                false,
                                false,
                                true,
                                false
                            );
                            break;
                        // Changing profile keeps only the subcategory, so both profile and
                        // location are chosen anew.
                        case QuickAddItemAction.ChangeItemProfile:
                            planViewerItemCreationOptions = PlanViewerItemCreationOptions.From(
                                itemProfile.Subcategory,
                                null,
                                null,
                                null,
                                false,
                                false,
                                true,
                                true
                            );
                            break;
                        // Adds an item with the same profile at the same location as the last one
                        // created.
                        case QuickAddItemAction.AddItem:
                            planViewerItemCreationOptions = PlanViewerItemCreationOptions.From(
                                itemProfile.Subcategory,
                                new[] { location },
                                itemProfile,
                                location,
                                false,
                                false,
                                true,
                                false
                            );
                            break;
                        // Any unhandled action leaves the options null, so no placement starts.
                        default:
                            planViewerItemCreationOptions = null;
                            break;
                    }
                }

                // Reached with null only through the default case, so an unrecognised modal result
                // ends the command without starting placement.
                if (planViewerItemCreationOptions != null)
                {
                    planViewerController.StartAddingItem(planViewerItemCreationOptions);
                }
            }, this.WhenAnyValue(x => x.PlanViewerControlViewModel.Mode, x => x.PlanViewerControlViewModel.PlanViewerControlDelegate.LatestCreatedEntityContext,
                                           (mode, context) =>
                                           {
                                               // Re-evaluated whenever either the control view
                                               // model's mode or the latest created entity changes;
                                               // this screen's own Mode is not part of the
                                               // condition, so quick add stays available while
                                               // searching or filtering.
                                               return mode == PlanViewerControlViewModel.PlanViewerMode.Browsing && context != null;
                                           })
                                       .ObserveOn(SchedulerProvider.MainThreadScheduler))
            .HandleException(this);

            // Mode is a reactive property, so setting it here notifies the view, which switches
            // between browsing, search and filter panels.
            _setPlanViewerModeCommand = ReactiveCommand.Create((PlanViewerMode mode) =>
            {
                Mode = mode;
            }).HandleException(this);

            // Like the other commands it runs on the caller's thread; it has no can-execute
            // condition and is always enabled.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                // Back first leaves searching or filtering and only pops the page when already
                // browsing, so two presses may be needed to leave the screen.
                if (Mode != PlanViewerMode.Browsing)
                {
                    EventTracker.UserEvent($"Setting mode to {PlanViewerMode.Browsing}");
                    Mode = PlanViewerMode.Browsing;
                    return Task.CompletedTask;
                }

                // Pops the main navigation stack, leaving the plan viewer screen itself, unlike
                // the local component used by the item selection screen.
                return _navigationService.PopNavigationStackAsync(false);
            });

            // Dispose previous legend upon opening a new one
            _displayLegendSubject.Scan((PlanViewerLegendViewModel prev, PlanViewerLegendViewModel current) =>
                                 {
                                     prev?.Dispose();
                                     return current;
                                 })
                                 .Subscribe().DisposeWith(Disposables);
        }



        /// <summary>
        /// Runs once, on the first activation; the subscriptions created here live until this view
        /// model is disposed.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Reset back to browsing mode when we are about to leave the context of a drawing.
            _planViewerNavigationService.NavigationObservable
                                        .Subscribe(_ =>
                                        {
                                            // Unlike the title binding, this reacts to every
                                            // navigation event, including those without a drawing.
                                            Mode = PlanViewerMode.Browsing;
                                        })
                                        .DisposeWith(Disposables);

            // The quick-add icon prefers the item template icon, then the subcategory's category
            // icon, and is null when there is no latest entity or neither source exists.
            this.WhenAnyValue(x => x.PlanViewerControlViewModel.PlanViewerControlDelegate.LatestCreatedEntityContext)
                .Select(latestCreatedEntityContext => latestCreatedEntityContext?.ItemProfile)
                .Select(profile =>
                {
                    // For a profile with an item template icon that icon is used; for one with
                    // only a subcategory the icon is built from its category's code; with no
                    // subcategory, or with no profile at all, the result is null.
                    if (profile != null)
                    {
                        if (profile.ItemTemplateIcon != null)
                        {
                            return profile.ItemTemplateIcon;
                        }

                        if (profile.Subcategory != null)
                        {
                            return _fontBasedIconFactory.FromCode(profile.Subcategory.Category.Icon);
                        }
                    }

                    return null;
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.QuickAddActionIcon)
                .DisposeWith(Disposables);
        }

    }
}
