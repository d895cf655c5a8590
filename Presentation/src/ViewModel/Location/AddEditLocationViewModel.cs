/*
 * View model for a screen that either creates a location on a drawing or edits an existing
 * location's title, external reference and tags. A caller picks the mode by calling one of the two
 * AddInfo overloads, which fill a private reactive DataContainer. The constructor and activation
 * hooks observe that container to pre-fill the fields, pass the drawing into a permission context
 * and decide when saving is enabled. Text from the two input methods' Data streams is written into
 * LocationTitle and LocationExternalReference on the main thread. Save calls the location
 * service's add or update method according to the mode and then pops the navigation stack; cancel
 * only pops.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Service.Location;
using Business.Contract.Service.Permission.Drawing;
using Common.Collection;
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension;
using Presentation.ViewModel.Common.InputMethod;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Threading.Tasks;
using Humanizer;
using i18n = Presentation.Resources.i18n.Strings;

namespace Presentation.ViewModel.Location
{
    public class AddEditLocationViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Unknown is the default until AddInfo runs. In Unknown mode the save command calls
        /// neither service method but still pops the navigation stack.
        /// </summary>
        private enum Mode
        {
            Unknown,
            Add,
            Edit
        }
        
        private readonly ReactiveCommand<Unit,Unit> _saveCommand;
        private readonly ReactiveCommand<Unit,Unit> _cancelCommand;
        
        /// <summary>
        /// Holds the mode and contexts set by AddInfo as reactive properties, so WhenAnyValue can
        /// follow changes to them.
        /// </summary>
        private readonly DataContainer _dataContainer;
        private readonly INavigationService _navigationService;
        private readonly ILocationService _locationService;
        private readonly IDrawingPermissionService _drawingPermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;

        private readonly IInputMethod<string> _externalReferenceInputMethod;
        private readonly IInputMethod<string> _locationTitleInputMethod;
        [Reactive] public string Title { get; private set; }
        [Reactive] public string LocationTitle { get; private set; }

        public IInputMethod<string> LocationTitleInputMethod => _locationTitleInputMethod;

        [Reactive] public string LocationExternalReference { get; private set; }

        public IInputMethod<string> ExternalReferenceInputMethod => _externalReferenceInputMethod;

        /// <summary>
        /// The same collection instance is exposed to the view as Tags and passed as Tags in both
        /// the add and update requests.
        /// </summary>
        private readonly ObservableRangeCollection<string> _observableTags;
        public ObservableCollection<string> Tags => _observableTags;

        [Reactive] public IEnumerable<string> AvailableLocationTags { get; private set; }

        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public AddEditLocationViewModel(
            ILogger logger, 
            ISchedulerProvider schedulerProvider, 
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ILocationService locationService,
            IDrawingPermissionService drawingPermissionService,
            IPermissionContextHelper permissionContextHelper,
            IInputMethod<string> locationTitleInputMethod,
            IInputMethod<string> externalReferenceInputMethod) : base(
            logger, 
            schedulerProvider, 
            eventTracker, 
            errorTracker) 
        {
            navigationService.AssertNotNull(nameof(navigationService));
            locationService.AssertNotNull(nameof(locationService));
            drawingPermissionService.AssertNotNull(nameof(drawingPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            locationTitleInputMethod.AssertNotNull(nameof(locationTitleInputMethod));
            externalReferenceInputMethod.AssertNotNull(nameof(externalReferenceInputMethod));

            _navigationService = navigationService;
            _locationService = locationService;
            _drawingPermissionService = drawingPermissionService;
            _permissionContextHelper = permissionContextHelper;
            _locationTitleInputMethod = locationTitleInputMethod;
            _externalReferenceInputMethod = externalReferenceInputMethod;

            _dataContainer = new DataContainer();
            _observableTags = new ObservableRangeCollection<string>();
            
            // The context is captured with every argument null. The subscription below attaches
            // the drawing each time DrawingContext.Drawing changes, so the CreateLocation check in
            // Add mode uses the current drawing.
            var permissionContext = _permissionContextHelper.CaptureContext(null, null, null, null, null).DisposeWith(Disposables);
            
            this.WhenAnyValue(x => x._dataContainer.DrawingContext.Drawing)
                .Subscribe((d) => { permissionContext.With(d); })
                .DisposeWith(Disposables);
            
            // Save is enabled only when the title is non-empty and the mode's own condition holds.
            // In Add mode that condition is the permission service's answer for CreateLocation. In
            // any other mode it is true only while the location's ExistsOnServer is false. Switch
            // drops the previous inner stream whenever the mode changes. Example: Edit mode, title
            // "A", ExistsOnServer true gives false, so Save is disabled.
            var isSaveAllowed = Observable.CombineLatest(
                this.WhenAnyValue(x => x.LocationTitle).Select(t => !string.IsNullOrEmpty(t)),
                this.WhenAnyValue(x => x._dataContainer.EditionMode) .Select(m => m switch
                {
                    Mode.Add => _drawingPermissionService.IsActionAllowed(DrawingPermissionAction.CreateLocation, permissionContext),
                    _ => this.WhenAnyValue(x => x._dataContainer.LocationContext.Location.ExistsOnServer).Select(e => !e)
                }).Switch(), (hasTitle, permission) => hasTitle && permission).ObserveOn(SchedulerProvider.MainThreadScheduler);

            _saveCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Save");
                
                // Add uses the drawing and point passed to AddInfo. Edit reuses the location's
                // current coordinates, so this screen never moves an existing location.
                if(_dataContainer.EditionMode == Mode.Add)
                {
                    await _locationService.AddLocationAsync(
                        _dataContainer.DrawingContext.Drawing,
                        new LocationInfo
                        {
                            Title = LocationTitle,
                            ExternalReference = LocationExternalReference,
                            Coordinates = _dataContainer.Coordinates,
                            Tags = _observableTags
                        });
                }
                else if(_dataContainer.EditionMode == Mode.Edit)
                {
                    await _locationService.UpdateLocationAsync(
                        _dataContainer.LocationContext.Location,
                        new LocationUpdateInfo
                        {
                            Title = LocationTitle,
                            ExternalReference = LocationExternalReference,
                            Coordinates = _dataContainer.LocationContext.Location.Coordinates,
                            Tags = _observableTags
                        });
                }

                // Runs only after the add or update call completes. If that call throws, the await
                // rethrows and the pop is skipped, so the screen stays open.
                await _navigationService.PopNavigationStackAsync(false);
            }, isSaveAllowed);
            
            _cancelCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Discard");
                return _navigationService.PopNavigationStackAsync(false);
            });
        }

        /// <summary>
        /// These subscriptions are made once and tied to the view model's Disposables rather than
        /// to each activation. Reactivating the screen therefore does not subscribe again and
        /// re-fill fields the user has already changed.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();
            
            // When Location change, pre-fill location and external id
            this.WhenAnyValue(x => x._dataContainer.LocationContext.Location)
                .Where(l => l != null)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(l =>
                {
                    // Runs every time a different Location instance is set, replacing any title or
                    // reference typed before it.
                    LocationTitle = l.Title;
                    LocationExternalReference = l.ExternalReference;
                })
                .DisposeWith(Disposables);

            this.WhenAnyValue(x => x._dataContainer.LocationContext.Location.Tags)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(tags =>
                {
                    // The tag list is replaced wholesale rather than merged, so local tag edits
                    // are lost when the location's Tags change.
                    _observableTags.Clear();
                    _observableTags.AddRange(tags);
                })
                .DisposeWith(Disposables);

            _locationTitleInputMethod.Data
                .Subscribe(x => SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                {
                    (_, string data) = x;
                    LocationTitle = data;
                }))
                .DisposeWith(Disposables);
            
            _externalReferenceInputMethod.Data
                .Subscribe(x => SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                {
                    (_, string data) = x;
                    LocationExternalReference = data;
                }))
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Bindings made here are disposed on deactivation, so the title binding and the tag fetch
        /// are set up again on each activation.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            //When Mode changed, Name and Button title must change
            this.WhenAnyValue(x => x._dataContainer.EditionMode)
                .Select(m => m == Mode.Add ? i18n.PlanViewerAddEditLocationCreateActionTitle : i18n.PlanViewerAddEditLocationEditActionTitle)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);

            // The tag list is fetched again on every activation and sorted with the default string
            // comparer before it is exposed to the view.
            _locationService.GetAllLocationTagsAsync()
                .ToObservable()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Select(tags => tags.OrderBy(x => x).ToList())
                .BindTo(this, t => t.AvailableLocationTags)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Switches to Add mode. Call it before saving, since the save branch reads
        /// DrawingContext.Drawing and Coordinates from the container. A later call to the other
        /// overload changes the mode but leaves these values in place.
        /// </summary>
        internal void AddInfo(IDrawingContext drawingContext, PointD coordinates)
        {
            drawingContext.AssertNotNull(nameof(drawingContext));
            
            _dataContainer.EditionMode = Mode.Add;
            _dataContainer.DrawingContext = drawingContext;
            _dataContainer.Coordinates = coordinates;
        }

        /// <summary>
        /// Switches to Edit mode. DrawingContext is not set here, so the permission context only
        /// gets a drawing if Add mode was set earlier.
        /// </summary>
        internal void AddInfo(ILocationContext locationContext)
        {
            locationContext.AssertNotNull(nameof(locationContext));
            
            _dataContainer.EditionMode = Mode.Edit;
            _dataContainer.LocationContext = locationContext;
        }
        
        /// <summary>
        /// Reactive state shared by the constructor pipelines, the activation subscriptions and the
        /// save command; it is written only by the AddInfo overloads.
        /// </summary>
        private class DataContainer : DisposableReactiveObject
        {
            [Reactive] public Mode EditionMode { get; set; }

            [Reactive] public IDrawingContext DrawingContext { get; set; }

            [Reactive] public PointD Coordinates { get; set; }
            
            [Reactive] public ILocationContext LocationContext { get; set; }
        }
    }
}
