/*
 * Holds one image for an issue form field and lets the user fill it from the camera, the gallery
 * or an AR measurement capture, mark it up in an editor, view it full screen or clear it. Every
 * source ends up as an IImageWrapper stored in the nested PropertyIsolationContainer. Its
 * ReplaceImageWrapper disposes the previous wrapper and usually flags the value as changed, and
 * that state drives command availability, the HasValue and AsyncImageLoader bindings, and whether
 * field history is produced. Captured and picked images are scaled, auto-compressed and written to
 * a temp file. A value loaded from history is wrapped around a resource view model and is not
 * counted as a change. GenerateIssueFieldHistoryInfo reads the current image once to measure it
 * and then hands the history info a loader for the image bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Extension.File;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Message;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Issue;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service;
using Presentation.Contract.Service.AR;
using Presentation.Contract.Service.Geolocation;
using Presentation.Contract.Service.Media;
using Presentation.Extension;
using Presentation.Extension.Service.Geolocation;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public partial class IssueEditImageFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// The bounding size handed to IImageService.Scale in WrapMediaResultAsync for camera,
        /// gallery and AR images. Marked-up images and images loaded from history do not pass
        /// through that call.
        /// </summary>
        private const int _imageSizeLimitWidth = 1920;
        private const int _imageSizeLimitHeight = 1920;
        /// <summary>
        /// Kept here only to give the full-screen preview its title; history generation uses the
        /// base class's IssueFieldTemplate.
        /// </summary>
        private readonly IIssueFieldTemplate _issueFieldTemplate;
        private readonly ITempFileCameraWithGeolocationService _cameraWithGeolocationService;
        /// <summary>
        /// Turns the combined camera or AR result into the GeolocationCapture that is stored on the
        /// resulting wrapper and later written into the history metadata.
        /// </summary>
        private readonly IConverter<IResultWithGeolocation, GeolocationCapture> _geolocationCaptureConverter;
        private readonly ITempFileMediaLibraryService _mediaLibraryService;
        private readonly IARMeasurementWithGeolocationService _measurementService;
        private readonly IImageService _imageService;
        private readonly IImageEditorService _imageEditorService;
        private readonly IFileService _fileService;
        private readonly ApplicationService.Contract.Navigation.INavigationService _navigationService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;
        /// <summary>
        /// Holds all mutable state of the field. The view model observes it through WhenAnyValue
        /// paths like x._propertyIsolationContainer.ImageWrapper, so changes must go through its
        /// reactive properties to reach the commands and bindings.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        /// <summary>
        /// All commands are built in the constructor. Except for clear, each one awaits a helper
        /// and passes the helper's wrapper to ReplaceImageWrapper, which ignores null, so a
        /// cancelled or failed capture leaves the field as it was.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _primaryActionCommand;
        private readonly ReactiveCommand<Unit, Unit> _takePhotoCommand;
        private readonly ReactiveCommand<Unit, Unit> _pickImageFromGalleryCommand;
        private readonly ReactiveCommand<Unit, Unit> _captureImageWithDistanceFromAR;
        private readonly ReactiveCommand<Unit, Unit> _viewImageInFullScreenCommand;
        private readonly ReactiveCommand<Unit, Unit> _markupImageCommand;
        private readonly ReactiveCommand<Unit, Unit> _clearFieldCommand;
        #region Parameters
        // - Container
        internal partial class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            #region Parameters

            /// <summary>
            /// The private setter means this changes only through ReplaceImageWrapper and
            /// ClearImageWrapper, and both dispose the wrapper being dropped.
            /// </summary>
            [Reactive] public IImageWrapper ImageWrapper { get; private set; }

            /// <summary>
            /// Set only by SetValueFromHistory. While the value is unchanged, its IsDownloaded flag
            /// decides whether markup and full-screen viewing are offered.
            /// </summary>
            [Reactive] public ResourceViewModel? LatestFieldHistoryImageResource { get; set; }

            /// <summary>
            /// No code here sets this back to false. CanGenerateIssueFieldHistoryInfo returns it
            /// directly, so once the user changes the image, history is produced even if the field
            /// is later cleared.
            /// </summary>
            [Reactive] public bool ValueHasChanged { get; set; }

            #endregion

            #region Functions

            /// <summary>
            /// Swaps in a new wrapper and takes ownership of it. Pass false for setValueChanged
            /// when the value comes from stored data rather than from the user.
            /// </summary>
            public void ReplaceImageWrapper(IImageWrapper imageWrapper, bool setValueChanged = true)
            {
                // Returns before touching the flag or the old wrapper, so a null from a cancelled
                // picker leaves both the image and ValueHasChanged untouched.
                if (imageWrapper == null) return;
                if (setValueChanged) ValueHasChanged = true;
                // The old wrapper is disposed before the new one is stored, so its temp file or
                // resource is released even if nothing else still holds it.
                ImageWrapper?.Dispose();
                ImageWrapper = imageWrapper;
            }

            public void ClearImageWrapper(bool setValueChanged = true)
            {
                // The non-short-circuit & still makes the flag depend on both sides. Clearing an
                // already empty field, or calling with false, leaves ValueHasChanged as it was.
                if (ImageWrapper != null & setValueChanged) ValueHasChanged = true;
                ImageWrapper?.Dispose();
                ImageWrapper = null;
            }

            #endregion
        }

        /// <summary>
        /// The field's image with where it came from; disposing it releases what holds the image.
        /// </summary>
        public interface IImageWrapper : IDisposable
        {
            /// <summary>
            /// Each call opens a new stream that the caller disposes.
            /// </summary>
            Func<Task<Stream>> AsyncImageLoader { get; }

            /// <summary>
            /// Used to pick the temp-file extension, the metadata format and the preview's format.
            /// </summary>
            global::Common.Contract.FileFormatType FileFormatType { get; }

            /// <summary>
            /// Records where the image came from (Camera or Gallery in this class) and is carried
            /// over unchanged when the image is marked up.
            /// </summary>
            ImageSource ImageSource { get; }

            GeolocationCapture? GeolocationCapture { get; }
        }

        public partial class ResourceImageWrapper : IImageWrapper
        {
            /// <summary>
            /// The resource this wrapper releases on Dispose.
            /// </summary>
            private readonly ResourceViewModel _resource;

            public Func<Task<Stream>> AsyncImageLoader { get; }

            public global::Common.Contract.FileFormatType FileFormatType { get; }

            public ImageSource ImageSource { get; }

            public GeolocationCapture? GeolocationCapture { get; }
        }

        public partial class TempFileImageWrapper : IImageWrapper
        {
            /// <summary>
            /// The temp file this wrapper owns and deletes or releases on Dispose, through
            /// ITempFile.
            /// </summary>
            private readonly ITempFile _tempFile;

            public Func<Task<Stream>> AsyncImageLoader { get; }

            public global::Common.Contract.FileFormatType FileFormatType { get; }

            public ImageSource ImageSource { get; }

            public GeolocationCapture? GeolocationCapture { get; }
        }

        public partial class ResourceImageWrapper : IDisposable
        {
            #region Init

            /// <summary>
            /// Wraps an image stored as a resource, as loaded from field history. The stream comes
            /// from the resource, and the source and geolocation come from the history metadata.
            /// </summary>
            public ResourceImageWrapper(ResourceViewModel resource, ImageSource imageSource, GeolocationCapture? geolocationCapture = null)
            {
                _resource = resource;
                // Bound as a method group, so each call to AsyncImageLoader asks the resource for
                // a new load.
                AsyncImageLoader = resource.LoadResourceAsync;
                FileFormatType = resource.FileFormatType;
                ImageSource = imageSource;
                GeolocationCapture = geolocationCapture;
            }

            #endregion

            #region IDisposable

            public void Dispose()
            {
                // This is the same ResourceViewModel instance that SetValueFromHistory stores in
                // LatestFieldHistoryImageResource, so replacing or clearing this wrapper disposes
                // that object too.
                _resource.Dispose();
            }

            #endregion
        }

        public partial class TempFileImageWrapper : IDisposable
        {
            #region Init

            /// <summary>
            /// Wraps an image held in a local temp file, which is the result of every capture,
            /// gallery pick and markup in this class.
            /// </summary>
            public TempFileImageWrapper(ITempFile tempFile, global::Common.Contract.FileFormatType fileFormatType, ImageSource imageSource, GeolocationCapture? geolocationCapture = null)
            {
                _tempFile = tempFile;
                FileFormatType = fileFormatType;
                // OpenRead runs synchronously inside the lambda, and the stream is returned as an
                // already completed task. Each call opens a separate stream that the caller must
                // dispose.
                AsyncImageLoader = () => Task.FromResult<Stream>(_tempFile.OpenRead());
                ImageSource = imageSource;
                GeolocationCapture = geolocationCapture;
            }

            #endregion

            #region IDisposable

            public void Dispose()
            {
                _tempFile.Dispose();
            }

            #endregion
        }

        #endregion

        #region Init

        /// <summary>
        /// Wires the services into the commands. Each command's enabled state is built from
        /// IsEditable and the container's state through
        /// DeferObservableSubscriptionToFirstActivation, with false as its initial value.
        /// </summary>
        public IssueEditImageFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate, IIssueFieldTemplateHelper issueFieldTemplateHelper, IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory, IIssueFieldTemplate issueFieldTemplate, ITempFileCameraWithGeolocationService cameraWithGeolocationService, IConverter<IResultWithGeolocation, GeolocationCapture> geolocationCaptureConverter, ITempFileMediaLibraryService mediaLibraryService, IARMeasurementWithGeolocationService measurementService, IImageService imageService, IImageEditorService imageEditorService, IFileService fileService, ApplicationService.Contract.Navigation.INavigationService navigationService, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory, Func<IResource, ResourceViewModel> resourceViewModelFactory, Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory) 
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
            // - Assert
            cameraWithGeolocationService.AssertNotNull(nameof(cameraWithGeolocationService));
            // Each injected service is checked before use. A null dependency fails here rather
            // than at the first command run.
            geolocationCaptureConverter.AssertNotNull(nameof(geolocationCaptureConverter));
            mediaLibraryService.AssertNotNull(nameof(mediaLibraryService));
            measurementService.AssertNotNull(nameof(measurementService));
            imageService.AssertNotNull(nameof(imageService));
            imageEditorService.AssertNotNull(nameof(imageEditorService));
            navigationService.AssertNotNull(nameof(navigationService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));
            
            // - Set
            _issueFieldTemplate = issueFieldTemplate;
            _cameraWithGeolocationService = cameraWithGeolocationService;
            _geolocationCaptureConverter = geolocationCaptureConverter;
            _mediaLibraryService = mediaLibraryService;
            _measurementService = measurementService;
            _imageService = imageService;
            _imageEditorService = imageEditorService;
            _fileService = fileService;
            _navigationService = navigationService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _resourceViewModelFactory = resourceViewModelFactory;
            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;
            // Created per view model and never replaced, so the WhenAnyValue paths through it stay
            // valid for the object's lifetime.
            _propertyIsolationContainer = new PropertyIsolationContainer();

            // - Disposing
            Disposable
                .Create(() =>
                {
                    // Releases the image held at the moment the view model is disposed; wrappers
                    // replaced earlier were already disposed by ReplaceImageWrapper.
                    _propertyIsolationContainer.ImageWrapper?.Dispose();
                })
                .DisposeWith(Disposables);

            // - Primary action
            async Task PrimaryActionAsync()
            {
                // - Prepare
                IImageWrapper? imageWrapper = null;
                // A non-null wrapper with ValueHasChanged still false can only come from
                // SetValueFromHistory, which sets LatestFieldHistoryImageResource first, and the
                // null-forgiving access below relies on that order.
                var imagewrapperIsolation = _propertyIsolationContainer.ImageWrapper;
                
                // - Process
                if (imagewrapperIsolation == null)
                {
                    // - Take photo
                    try
                    {
                        // An empty field makes the primary action behave like TakePhotoCommand
                        // without the tracking event, and a null result leaves the field empty.
                        imageWrapper = await TakePhotoAsync();
                    }
                    // - Handle task canceled because of camera distance warning confirm/cancel option
                    catch (TaskCanceledException) { }
                }
                else
                {
                    // - Check markup image condition
                    if (_propertyIsolationContainer.ValueHasChanged || _propertyIsolationContainer.LatestFieldHistoryImageResource!.IsDownloaded)
                    {
                        // - Mark up
                        imageWrapper = await MarkUpImage(imagewrapperIsolation);
                    }
                    else
                    {
                        // Reached when the image is the unchanged history value and its resource
                        // has not finished downloading, so the editor cannot get the bytes. The
                        // user gets an info snackbar instead, and the null wrapper passed on below
                        // changes nothing.
                        Logger.Debug("Cannot markup unloaded image");
                        
                        // - Show waring message
                        _snackbarMessageService
                            .Show(_snackbarMessageConfigurationFactory
                                .CreateInfoSnackbarMessage(Resources.i18n.Strings.ImageMarkupUnavailableAsResourceFailedToLoad));
                    }
                }
                
                // - Replace image wrapper
                _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
            }
            
            // Unlike the other commands, this one depends only on IsEditable, because it branches
            // on whether an image is present when it runs. Exceptions go through HandleException.
            _primaryActionCommand = ReactiveCommand
                .CreateFromTask(
                    execute: PrimaryActionAsync,
                    canExecute: this.WhenAnyValue(x => x.IsEditable))
                .HandleException(this);
            
            // - Active only settings
            var canTakePhotoObs = this.DeferObservableSubscriptionToFirstActivation(() =>
                this
                    .WhenAnyValue(x => x.IsEditable)
                    .CombineLatest(
                        this
                            .WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper)
                            .Select(x => x == null),
                        (isEditable, hasNoValue) => isEditable && hasNoValue),
                initialValue: false, SchedulerProvider.MainThreadScheduler, true);
            
            // - Take photo
            async Task TakePhotoCommandAsync()
            {
                // - Record event
                EventTracker.UserEvent("Take photo");

                // - Process
                var imageWrapper = await TakePhotoAsync();

                // - Add resource
                _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
            }
            
            // Enabled only while the field is editable and empty. For example, IsEditable true
            // with an image present gives true && false, so the command stays disabled.
            _takePhotoCommand = ReactiveCommand
                .CreateFromTask(
                    execute: TakePhotoCommandAsync,
                    canExecute: canTakePhotoObs)
                .HandleException(this);

            // - Pick image from gallery
            
            // - Active only settings
            var canPickImageFromGalleryObs = this.DeferObservableSubscriptionToFirstActivation(() =>
                this
                    .WhenAnyValue(x => x.IsEditable)
                    .CombineLatest(
                        this
                            .WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper)
                            .Select(x => x == null),
                        (isEditable, hasNoValue) => isEditable && hasNoValue),
                initialValue: false, SchedulerProvider.MainThreadScheduler, true);
            
            // Gallery counterpart of the take-photo command. It uses the same editable-and-empty
            // rule and replaces the wrapper with the picked image.
            async Task PickImageFromLibraryCommandAsync()
            {
                // - Record event
                EventTracker.UserEvent("Pick image");
                
                // - Pick image
                var imageWrapper = await PickImageFromGalleryAsync();
                
                // - Add resource
                _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
            }

            // The condition observable is a separate copy of the take-photo condition, so the two
            // commands' enabled states are computed independently.
            _pickImageFromGalleryCommand = ReactiveCommand
                .CreateFromTask(
                    execute: PickImageFromLibraryCommandAsync,
                    canExecute: canPickImageFromGalleryObs)
                .HandleException(this);

            // - Capture image with distance from AR
            var canCaptureImageWithDistanceFromARObs = this.DeferObservableSubscriptionToFirstActivation(() =>
                    this
                        .WhenAnyValue(x => x.IsEditable)
                        .CombineLatest(
                            this
                                .WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper)
                                .Select(x => x == null),
                            Observable.Return(_measurementService.IsAvailable),
                            (isEditable, hasNoValue, canMeasure) => isEditable && hasNoValue && canMeasure),
                initialValue: false, SchedulerProvider.MainThreadScheduler, true);

            // Runs the AR measurement capture and stores its scene capture image like any other
            // new image.
            async Task CaptureImageWithDistanceFromArCommand()
            {
                // - Record event
                EventTracker.UserEvent("Capture Image Wit hDistance From AR");
                
                // - Capture image
                var imageWrapper = await CaptureImageWithDistanceFromARAsync();
                
                // - Add resource
                _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
            }
            
            // IsAvailable is read once, when the condition is subscribed, through
            // Observable.Return. A later change in AR availability does not re-enable or disable
            // this command.
            _captureImageWithDistanceFromAR = ReactiveCommand
                .CreateFromTask(
                    execute: CaptureImageWithDistanceFromArCommand,
                    canExecute: canCaptureImageWithDistanceFromARObs)
                .HandleException(this);
            
            // - Image is set and available
            var imageIsSetAndAvailableObs = this.DeferObservableSubscriptionToFirstActivation(() =>
                    this
                        .WhenAnyValue(
                            x => x._propertyIsolationContainer.ValueHasChanged,
                            x => x._propertyIsolationContainer.ImageWrapper,
                            x => x._propertyIsolationContainer.LatestFieldHistoryImageResource)
                        .Select(x =>
                        {
                            // Reacts to the change flag, the wrapper and the history resource
                            // together, then re-subscribes to the current resource's IsDownloaded
                            // each time any of them changes.
                            var (valueHasChanged, imageWrapper, latestResource) = x;
                            // With no history resource, a fixed false is used for the download
                            // flag. The next step ignores it, because latestResource is null
                            // there.
                            if (latestResource == null) return Observable.Return((valueHasChanged, imageWrapper, latestResource, false));
                            // Switch below drops the subscription to a previous resource's
                            // IsDownloaded once a new tuple arrives, so only the latest history
                            // resource counts.
                            return latestResource
                                .WhenAnyValue(r => r.IsDownloaded)
                                .Select(islatestResourceDownloaded => (valueHasChanged, imageWrapper, latestResource, islatestResourceDownloaded));
                        })
                        .Switch()
                        .Select(x =>
                        {
                            var (valueHasChanged, imageWrapper, latestResource, islatestResourceDownloaded) = x;
                            // No image means nothing to view or mark up.
                            if (imageWrapper == null) return false;
                            // An image that is still the unchanged history value is available only
                            // once downloaded. For example, (changed false, wrapper set, resource
                            // set, downloaded false) gives false, but once the user takes a new
                            // photo the flag becomes true and the next line returns true.
                            if (latestResource != null && !valueHasChanged) return islatestResourceDownloaded;
                            return true;
                        }),
                initialValue: false, SchedulerProvider.MainThreadScheduler, true);

            // - View image in full screen
            _viewImageInFullScreenCommand = ReactiveCommand
                .CreateFromTask(
                    execute: ViewImageInFullscreenAsync,
                    canExecute: imageIsSetAndAvailableObs)
                .HandleException(this);

            // - Active only settings
            var canMarkUpImageObs = this.DeferObservableSubscriptionToFirstActivation(() =>
                this
                    .WhenAnyValue(x => x.IsEditable)
                    .CombineLatest(
                        imageIsSetAndAvailableObs,
                        (isEditable, hasValue) => isEditable && hasValue),
                initialValue: false, SchedulerProvider.MainThreadScheduler, true);

            // - Mark up image
            async Task MarkUpImageCommandAsync()
            {
                // - Record event
                EventTracker.UserEvent("Mark up");
                
                // - Mark up
                var imageWrapper = await MarkUpImage(_propertyIsolationContainer.ImageWrapper);
                
                // - Replace image wrapper
                _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
            }
            
            // Enabled when the field is editable and the image is set and available, which is the
            // same availability rule used by the full-screen command.
            _markupImageCommand = ReactiveCommand
                .CreateFromTask(
                    execute: MarkUpImageCommandAsync,
                    canExecute: canMarkUpImageObs)
                .HandleException(this);

            // - Clear field command
            var canClearFieldObs = this.DeferObservableSubscriptionToFirstActivation(() =>
                    this
                        .WhenAnyValue(x => x.IsEditable)
                        .CombineLatest(
                            this
                                .WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper)
                                .Select(x => x != null),
                            (isEditable, hasValue) => isEditable && hasValue),
                initialValue: false, SchedulerProvider.MainThreadScheduler, true);
            
            // Enabled only while editable and holding an image. It sets ValueHasChanged itself,
            // then clears without flagging, which has the same outcome as ClearImageWrapper with
            // its default argument.
            _clearFieldCommand = ReactiveCommand
                .Create(() =>
                {
                    // Clearing marks the field changed, so GenerateIssueFieldHistoryInfo later
                    // produces an empty-field entry.
                    if (_propertyIsolationContainer.ImageWrapper != null) _propertyIsolationContainer.ValueHasChanged = true;
                    _propertyIsolationContainer.ClearImageWrapper(setValueChanged: false);
                }, canClearFieldObs)
                .HandleException(this);
        }
        
        #endregion

        #region Properties

        // - Field
        [Reactive] public Func<Task<Stream>>? AsyncImageLoader { get; private set; }

        // - Command
        public ReactiveCommand<Unit, Unit> PrimaryActionCommand => _primaryActionCommand;
        
        /// <summary>
        /// Enabled only while the field is editable and empty, through the condition built in the
        /// constructor.
        /// </summary>
        public ReactiveCommand<Unit, Unit> TakePhotoCommand => _takePhotoCommand;
        
        public ReactiveCommand<Unit, Unit> PickImageFromGalleryCommand => _pickImageFromGalleryCommand;
        
        public ReactiveCommand<Unit, Unit> CaptureImageWithDistanceFromARCommand => _captureImageWithDistanceFromAR;
        
        /// <summary>
        /// Enabled by imageIsSetAndAvailableObs alone, so viewing works even when the field is not
        /// editable.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ViewImageInFullScreenCommand => _viewImageInFullScreenCommand;
        
        public ReactiveCommand<Unit, Unit> MarkupImageCommand => _markupImageCommand;

        /// <summary>
        /// Enabled only while the field is editable and holds an image.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ClearFieldCommand => _clearFieldCommand;

        // - Container
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        #endregion

        #region Override

        /// <summary>
        /// Skip(1) drops the value WhenAnyValue emits on subscription, so only later replacements
        /// and clears are reported. A wrapper set from history after subscription is also reported,
        /// even though it does not set ValueHasChanged.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => this.WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper).Skip(1).Select(_ => Unit.Default);

        /// <summary>
        /// Both bindings exist only while the view is active and are disposed with the activation
        /// disposables.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // - Setup UI code
            base.WhenActivated(disposables);
            
            // - Has value
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper)
                .Select(s => s?.AsyncImageLoader != null)
                .BindTo(this, x => x.HasValue)
                .DisposeWith(disposables);

            // - Async image loader
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.ImageWrapper)
                .Select(w => w?.AsyncImageLoader)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, x => x.AsyncImageLoader)
                .DisposeWith(disposables);
        }
        
        /// <summary>
        /// Loads the stored value without marking it as a user change. It returns false only when
        /// the history itself is null.
        /// </summary>
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            // - Check if empty
            if (issueFieldHistory == null) return false;
            
            // - Check if empty value
            if (issueFieldHistory is not IImageIssueFieldHistory castedImageIssueFieldHistory || castedImageIssueFieldHistory.Value == null) 
            {
                // An empty or non-image history clears the field without flagging a change, so no
                // history is generated for simply opening the issue.
                _propertyIsolationContainer.ClearImageWrapper(setValueChanged: false);
                return true;
            }

            // - Get metadata
            var metaData = (IImageIssueFieldHistoryMetaData)issueFieldHistory.MetaData;

            // - Set 
            _propertyIsolationContainer.LatestFieldHistoryImageResource = _resourceViewModelFactory.Invoke(castedImageIssueFieldHistory.Value);
            // The wrapper and LatestFieldHistoryImageResource share one resource view model. The
            // metadata cast above throws if the history's metadata is not image metadata.
            var imageWrapper = new ResourceImageWrapper(_propertyIsolationContainer.LatestFieldHistoryImageResource, metaData.ImageSource, metaData.GeolocationCapture);
            // Passing false keeps ValueHasChanged as it was, so loading a stored image alone does
            // not make CanGenerateIssueFieldHistoryInfo return true.
            _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper, false);

            return true;
        }

        #endregion

        #region IssueFieldHistory

        /// <summary>
        /// History is generated only after a user action set ValueHasChanged.
        /// </summary>
        internal override bool CanGenerateIssueFieldHistoryInfo() => _propertyIsolationContainer.ValueHasChanged;

        /// <summary>
        /// Returns null when nothing changed, an empty-field entry when the image was cleared, and
        /// otherwise an image entry whose metadata includes the measured pixel size.
        /// </summary>
        internal override IIssueFieldHistoryInfo? GenerateIssueFieldHistoryInfo()
        {
            // - Check if data is available
            if (!CanGenerateIssueFieldHistoryInfo()) return null;
            
            // - Process by image
            if (_propertyIsolationContainer.ImageWrapper == null || _propertyIsolationContainer.ImageWrapper.AsyncImageLoader == null) return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            
            // - Get image
            var imageWrapper = _propertyIsolationContainer.ImageWrapper;
            // Read before any stream is opened, and passed into the metadata as the stored format.
            var fileFormatType = imageWrapper.FileFormatType;
            // Blocks on the loader to open a stream used only for measuring the size; the using
            // declaration disposes it when this method returns.
            using var imageStream = imageWrapper.AsyncImageLoader.Invoke().Result;
            // The display size computed from the image bytes is what the metadata records as width
            // and height.
            var imageSize = _imageService.GetDisplayImageSize(imageStream);

            // The size is cast to uint for the metadata, and the geolocation and image source are
            // copied from the wrapper.
            var metaData = IssueFieldHistoryMetaDataFactory.CreateImageIssueFieldHistoryMetaData(fileFormatType, imageWrapper.ImageSource, (uint)imageSize.Width, (uint)imageSize.Height, imageWrapper.GeolocationCapture, IsolationContainer.DataInputInfo);
            
            // The history info receives a lambda rather than a stream, so each invocation opens a
            // fresh stream through the same wrapper. This works only while that wrapper has not
            // been disposed.
            return new ImageBasedIssueFieldHistoryInfo(IssueFieldTemplate, () => imageWrapper.AsyncImageLoader.Invoke().Result, metaData);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns null on cancellation, on a missing photo or after showing a geolocation error.
        /// Otherwise it returns a wrapper around a scaled, compressed temp file tagged with Camera
        /// and the captured location.
        /// </summary>
        private async Task<IImageWrapper?> TakePhotoAsync()
        {
            try
            {
                // Both sub-configurations are built from default builders, so no camera or
                // geolocation option is set here.
                var capturePhotoWithGeolocationConfiguration =
                    new PhotoCaptureWithGeolocationConfiguration.Builder
                    {
                        PhotoCaptureConfiguration =
                            new PhotoCaptureConfiguration.Builder().Build(),
                        GeolocationCaptureConfiguration =
                            new ApplicationService.Contract.Geolocation.GeolocationCaptureConfiguration.Builder().Build()
                    }.Build();

                var tempFileImageWithGeolocation = await _cameraWithGeolocationService.TakePictureWithGeolocationAsync(capturePhotoWithGeolocationConfiguration);
                // Also covers a null overall result. Without a photo there is nothing to wrap, and
                // the caller leaves the field as it was.
                if (tempFileImageWithGeolocation is not { PhotoCameraResult: not null }) return null;
                
                // - Process
                return await WrapMediaResultAsync(tempFileImageWithGeolocation.PhotoCameraResult, ImageSource.Camera, _geolocationCaptureConverter.Convert(tempFileImageWithGeolocation));
            }
            catch (OperationCanceledException) { return null; }
            catch (GeolocationCaptureException sourceException)
            {
                // - Show message
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(sourceException.ToErrorMessage()));
                return null;
            }
        }
        
        /// <summary>
        /// Copies the current image into a temp file, checks that the editor can open it, and
        /// returns a wrapper around the editor's output file. It returns null if there is no image
        /// or the user cancels.
        /// </summary>
        private async Task<IImageWrapper?> MarkUpImage(IImageWrapper? originalImageWrapper)
        {
            if (originalImageWrapper == null) return null;
            
            // Both wrapper types set AsyncImageLoader in their constructors, which the
            // null-forgiving operator relies on here.
            using var imageWrapperStream = await originalImageWrapper.AsyncImageLoader!.Invoke();
            // The input copy gets the original format's extension and is disposed when this method
            // returns, after the editor has produced its own output file.
            using var inputFile = await ConvertToTempFileAsync(imageWrapperStream, originalImageWrapper.FileFormatType);
            
            // An image the editor cannot handle raises an exception, which reaches the calling
            // command's HandleException.
            if (!await _imageEditorService.CanEditAsync(inputFile.FilePath)) throw new Exception($"Image cannot be edited -> [FileFormatTYpe: {originalImageWrapper.FileFormatType}]");

            // - Launch capture image with edit
            try
            {
                // The editor dialog's title comes from the field template's Property.
                var editedImageTempFile = await _imageEditorService.EditAsync(new ImageEditingConfiguration.Builder
                    {
                        Title = IssueFieldTemplate.Property,
                        FilePath = inputFile.FilePath,
                    }.Build());
                
                // The format is taken from the edited file's extension rather than the original's,
                // because the editor may save in a different format.
                var fileFormatType = global::Common.EnumConverter.FileFormatTypeConverter.FromExtension(Path.GetExtension(editedImageTempFile.FilePath));
                // The edited image keeps the original source and geolocation and is not scaled or
                // compressed again.
                return new TempFileImageWrapper(editedImageTempFile, fileFormatType, originalImageWrapper.ImageSource, originalImageWrapper.GeolocationCapture);
            }
            catch (OperationCanceledException) { return null; }
        }

        /// <summary>
        /// Asks the media library for at most one image and treats anything other than a photo
        /// result as no selection.
        /// </summary>
        private async Task<IImageWrapper?> PickImageFromGalleryAsync()
        {
            try
            {
                // - Launch native image picker
                var pickedMediaResult = (await _mediaLibraryService.PickMediaAsync(new MediaPickingConfiguration.Builder()
                        .WithMediaType(MediaType.Image)
                        .WithSelectionLimit(1)
                        .Build()))?
                    .FirstOrDefault();
                // A null list, an empty list or a non-photo result all give null, so the field
                // stays unchanged.
                if (pickedMediaResult is not IPickingPhotoResult photoPictureResult) return null;
                
                // - Process
                return await WrapMediaResultAsync(photoPictureResult, ImageSource.Gallery);
            }
            catch (OperationCanceledException) { return null; }
        }

        /// <summary>
        /// Runs an AR measurement together with geolocation capture and wraps the resulting scene
        /// image as a camera image.
        /// </summary>
        private async Task<IImageWrapper?> CaptureImageWithDistanceFromARAsync()
        {
            // - Launch capture image with AR
            try
            {
                // Like the photo path, the measurement and geolocation settings come from default
                // builders.
                var imageCaptureWithGeolocationConfiguration = new MeasurmentConfigurationWithGeolocationConfiguration.Builder
                    {
                        MeasurmentConfiguration =
                            new ApplicationService.Contract.AR.MeasurmentConfiguration.Builder().Build(),
                        GeolocationCaptureConfiguration =
                            new ApplicationService.Contract.Geolocation.GeolocationCaptureConfiguration.Builder().Build()
                    }.Build();
                
                var measurementWithGeolocation = await _measurementService.MeasureWithGeolocationAsync(imageCaptureWithGeolocationConfiguration);
                // A null result or one without a measurement ends without changing the field.
                if (measurementWithGeolocation is not { MeasurementResult: not null }) return null;
                
                // - Process
                return await WrapMediaResultAsync(measurementWithGeolocation?.MeasurementResult?.ARSceneCapture, ImageSource.Camera, _geolocationCaptureConverter.Convert(measurementWithGeolocation));
            }
            catch (OperationCanceledException) { return null; }
            catch (GeolocationCaptureException sourceException)
            {
                // - Show message
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(sourceException.ToErrorMessage()));
                return null;
            }
        }

        // - Private
        private async Task<IImageWrapper?> WrapMediaResultAsync(IMediaResult? mediaResult, ImageSource imageSource, GeolocationCapture? geolocationCapture = null, bool autoDisposeMediaResult = true)
        {
            // Null input gives null without touching the image service.
            if (mediaResult == null) return null;
            try
            {
                // - Scale
                using var imageStream = _imageService.Scale(mediaResult.GetStream(), new System.Drawing.Size(_imageSizeLimitWidth, _imageSizeLimitHeight));
                
                // - Compress
                var autoCompressResult = _imageService.AutoCompress(imageStream);
                // The compressed stream is disposed after its bytes have been copied into the temp
                // file, when this method exits.
                using var imageAutoCompressResultStream = autoCompressResult.ImageStream;

                // - Convert 
                var tempFile = await ConvertToTempFileAsync(imageAutoCompressResultStream, autoCompressResult.ImageType);
                // The compressor's chosen type, not the input's format, sets both the temp-file
                // extension and the wrapper's FileFormatType. The wrapper takes ownership of the
                // temp file.
                return new TempFileImageWrapper(tempFile, autoCompressResult.ImageType, imageSource, geolocationCapture);
            }
            finally
            {
                // Runs on both success and failure, so the media result is released even when
                // scaling, compressing or writing the file throws, unless the caller opts out.
                if (autoDisposeMediaResult) mediaResult?.Dispose();
            }
        }
        
        // - Command
        private Task ViewImageInFullscreenAsync()
        {
            // With no image this returns a completed task, so the command ends without navigating.
            if (_propertyIsolationContainer.ImageWrapper is not { } imageWrapper) return Task.CompletedTask;

            // - Present image preview
            return _navigationService.PresentModalAsync(() => _documentPreviewViewModelFactory.Invoke(DocumentPreviewViewModel.Options.From(_issueFieldTemplate.Property, imageWrapper.FileFormatType, imageWrapper.AsyncImageLoader!)));
        }

        #endregion

        #region Util Function

        /// <summary>
        /// Each call writes a new temp file named issueImageField_ plus a new GUID, with the
        /// extension given by FileFormatTypeConverter.ToExtension for the format. The GUID keeps
        /// repeated captures and markups from colliding.
        /// </summary>
        private Task<ITempFile> ConvertToTempFileAsync(Stream imageStream, global::Common.Contract.FileFormatType fileFormatType) => _fileService.CreateTempFileFromStreamAsync(imageStream, () => Path.ChangeExtension($"issueImageField_{Guid.NewGuid()}", global::Common.EnumConverter.FileFormatTypeConverter.ToExtension(fileFormatType)));

        #endregion

    }
}
