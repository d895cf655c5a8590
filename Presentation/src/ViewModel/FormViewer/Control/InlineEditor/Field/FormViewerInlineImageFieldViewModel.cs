/*
 * Backs an inline form field whose value is a single image. The user can take a photo with
 * geolocation, pick one from the gallery, capture an AR scene with measurement, mark up the
 * current image, view it fullscreen, or clear it. Capture and markup commands hand the resulting
 * IImageWrapper to the nested PropertyIsolationContainer, which raises ValueHasChanged. A pipeline
 * started in WhenActivated then writes that wrapper into the field and resets the flag.
 * Separately, Image is rebuilt from the base isolation container's latest field history, and every
 * command's availability is derived from IsEditable, Image and the image's download state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using Business.Contract.Model.Common;
using Business.Contract.Model.Resource;
using Common.Contract;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service;
using Presentation.Contract.Service.AR;
using Presentation.Contract.Service.Geolocation;
using Presentation.Contract.Service.Media;
using Presentation.Extension;
using Presentation.Extension.Service.Geolocation;
using Presentation.Resources.i18n;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public partial class FormViewerInlineImageFieldViewModel : BaseFormViewerInlineFieldViewModel<IImageWrapper>
    {
        /// <summary>
        /// Images from the camera, the gallery and AR are scaled against this 1920 by 1920 bound in
        /// WrapMediaResultAsync before they are compressed.
        /// </summary>
        private const int _imageSizeLimitWidth = 1920;
        private const int _imageSizeLimitHeight = 1920;
        /// <summary>
        /// Shared hand-off point: the commands write new wrappers here, and the WhenActivated
        /// pipeline reads ImageWrapper and ValueHasChanged to decide what to persist.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<Unit, Unit> _primaryActionCommand;
        private readonly ApplicationService.Contract.Message.ISnackbarMessageService _snackbarMessageService;
        private readonly Contract.Factory.ToastMessage.ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly ReactiveCommand<Unit, Unit> _takePhotoCommand;
        private readonly ReactiveCommand<Unit, Unit> _pickImageFromGalleryCommand;
        private readonly ReactiveCommand<Unit, Unit> _captureImageWithDistanceFromAR;
        private readonly ReactiveCommand<Unit, Unit> _viewImageInFullScreenCommand;
        private readonly ReactiveCommand<Unit, Unit> _markupImageCommand;
        private readonly ReactiveCommand<Unit, Unit> _clearFieldCommand;
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        private readonly ITempFileCameraWithGeolocationService _cameraWithGeolocationService;
        private readonly IConverter<IResultWithGeolocation, GeolocationCapture> _geolocationCaptureConverter;
        private readonly ApplicationService.Contract.Media.IImageEditorService _imageEditorService;
        private readonly ApplicationService.Contract.Media.IMediaLibraryService _mediaLibraryService;
        private readonly IARMeasurementWithGeolocationService _measurementService;
        private readonly IImageService _imageService;
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;
        private readonly ApplicationService.Contract.Navigation.INavigationService _navigationService;
        private readonly ApplicationService.Contract.File.IFileService _fileService;
        public FormViewerInlineImageFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            Contract.Context.IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            Business.Contract.Model.Form.Field.IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
            IObserver<IComputationTrigger> computationTrigger,
            ITempFileCameraWithGeolocationService cameraWithGeolocationService,
            IConverter<IResultWithGeolocation, GeolocationCapture> geolocationCaptureConverter,
            ApplicationService.Contract.Media.IMediaLibraryService mediaLibraryService,
            IARMeasurementWithGeolocationService measurementService,
            ApplicationService.Contract.File.IFileService fileService,
            IImageService imageService,
            ApplicationService.Contract.Media.IImageEditorService imageEditorService,
            ApplicationService.Contract.Navigation.INavigationService navigationService,
            ApplicationService.Contract.Message.ISnackbarMessageService snackbarMessageService,
            Contract.Factory.ToastMessage.ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            Func<IResource, ResourceViewModel> resourceViewModelFactory,
            Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory) :
            base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                formContext,
                formFieldValueSetterResolver,
                formFieldTemplate,
                allInlineFields,
                computationTrigger)
        {
            cameraWithGeolocationService.AssertNotNull(nameof(cameraWithGeolocationService));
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

            _cameraWithGeolocationService = cameraWithGeolocationService;
            _geolocationCaptureConverter = geolocationCaptureConverter;
            _mediaLibraryService = mediaLibraryService;
            _measurementService = measurementService;
            _fileService = fileService;
            _imageService = imageService;
            _imageEditorService = imageEditorService;
            _navigationService = navigationService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _resourceViewModelFactory = resourceViewModelFactory;
            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Primary action picks its behaviour from the current Image. With no image it takes a
            // photo. With a downloaded image it opens markup. With an image that has not finished
            // loading it shows an info snackbar and leaves imageWrapper null. It can run only
            // while IsEditable is true.
            _primaryActionCommand = ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        IImageWrapper? imageWrapper = null;

                        try
                        {
                            if (Image is null)
                            {
                                imageWrapper = await TakePhotoAsync();
                            }
                            else if (Image.IsDownloaded)
                            {
                                imageWrapper = await MarkUpImage(Image);
                            }
                            else
                            {
                                Logger.Debug("Cannot markup unloaded image");
                                _snackbarMessageService.Show(
                                    _snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(
                                        Strings.ImageMarkupUnavailableAsResourceFailedToLoad));
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // Covers cancellation thrown outside the helpers' own handlers, such
                            // as during the resource load or temp file creation in MarkUpImage;
                            // the container is left untouched.
                            return;
                        }

                        // A null wrapper (cancelled, failed, or unloaded image) is ignored by
                        // ReplaceImageWrapper, so the stored field value stays as it was.
                        _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
                    },
                    this.WhenAnyValue(x => x.IsEditable))
                .HandleException(this);

            // The can-execute stream is built through DeferObservableSubscriptionToFirstActivation
            // with an initial value of false, so the command reports disabled until that wrapper
            // delivers CanTakePhoto's values on the main thread scheduler.
            var canTakePhoto = this.DeferObservableSubscriptionToFirstActivation(
                CanTakePhoto,
                false,
                SchedulerProvider.MainThreadScheduler);

            // Unlike the primary action, this command always captures a new photo; CanTakePhoto
            // limits it to an editable field with no image.
            _takePhotoCommand = ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        var imageWrapper = await TakePhotoAsync();
                        _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
                    },
                    canTakePhoto)
                .HandleException(this);

            var canPickImageFromGallery = this.DeferObservableSubscriptionToFirstActivation(
                CanPickImageFromGallery,
                false,
                SchedulerProvider.MainThreadScheduler);

            _pickImageFromGalleryCommand = ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        var imageWrapper = await PickImageFromGalleryAsync();
                        _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
                    },
                    canPickImageFromGallery)
                .HandleException(this);

            // The AR command is additionally gated on the measurement service's availability; see
            // CanCaptureImageWithDistanceFromAR.
            var canCaptureImageWithDistanceFromAR = this.DeferObservableSubscriptionToFirstActivation(
                CanCaptureImageWithDistanceFromAR,
                false,
                SchedulerProvider.MainThreadScheduler);

            _captureImageWithDistanceFromAR = ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        var imageWrapper = await CaptureImageWithDistanceFromARAsync();
                        _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
                    },
                    canCaptureImageWithDistanceFromAR)
                .HandleException(this);

            // One stream gates both fullscreen viewing and markup, because both need the current
            // image's content to be downloaded.
            var canAccessImage = this.DeferObservableSubscriptionToFirstActivation(
                CanAccessImage,
                false,
                SchedulerProvider.MainThreadScheduler);

            _viewImageInFullScreenCommand = ReactiveCommand.CreateFromTask(
                    ViewImageInFullscreenAsync,
                    canAccessImage)
                .HandleException(this);

            // Marks up the current Image and stores the edited copy through the container; a null
            // result from MarkUpImage leaves the value unchanged.
            _markupImageCommand = ReactiveCommand.CreateFromTask(
                    async () =>
                    {
                        var imageWrapper = await MarkUpImage(Image);
                        _propertyIsolationContainer.ReplaceImageWrapper(imageWrapper);
                    },
                    canAccessImage)
                .HandleException(this);

            var canClearFieldValue = this.DeferObservableSubscriptionToFirstActivation(
                CanClearFieldValue,
                false,
                SchedulerProvider.MainThreadScheduler);

            // Clears through ClearFieldValueAsync directly rather than through the container, so
            // ValueHasChanged is not raised by this path.
            _clearFieldCommand = ReactiveCommand.CreateFromTask(
                    () => ClearFieldValueAsync(),
                    canClearFieldValue)
                .HandleException(this);
        }

        /// <summary>
        /// The displayed image. It is set only by the field history binding in WhenActivated, and
        /// null means the field has no image.
        /// </summary>
        [Reactive] public ResourceViewModel? Image { get; private set; }

        public ReactiveCommand<Unit, Unit> PrimaryActionCommand => _primaryActionCommand;

        public ReactiveCommand<Unit, Unit> TakePhotoCommand => _takePhotoCommand;

        public ReactiveCommand<Unit, Unit> PickImageFromGalleryCommand => _pickImageFromGalleryCommand;

        public ReactiveCommand<Unit, Unit> CaptureImageWithDistanceFromARCommand =>
            _captureImageWithDistanceFromAR;

        public ReactiveCommand<Unit, Unit> ViewImageInFullScreenCommand => _viewImageInFullScreenCommand;

        public ReactiveCommand<Unit, Unit> MarkupImageCommand => _markupImageCommand;

        public ReactiveCommand<Unit, Unit> ClearFieldCommand => _clearFieldCommand;

        /// <summary>
        /// An image field supplies no string value here.
        /// </summary>
        protected override string? GetFieldValueAsString() => null;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Persists pending changes. ImageWrapper, Image and ValueHasChanged are combined, and
            // only emissions with ValueHasChanged true pass. Each write is materialized so a
            // failed write becomes a notification instead of ending the subscription. Switch keeps
            // only the latest write's notifications, so if Image changes while the flag is still
            // true, a new write starts and the older one's result is ignored. Every notification
            // that gets through resets the flag, which re-emits but is then filtered out by Where.
            _propertyIsolationContainer.WhenAnyValue(x => x.ImageWrapper)
                .CombineLatest(
                    this.WhenAnyValue(x => x.Image),
                    _propertyIsolationContainer.WhenAnyValue(x => x.ValueHasChanged),
                    (imageWrapper, imageResource, valueChanged) => new { Value = imageWrapper, ImageResource = imageResource, ValueChanged = valueChanged })
                .Where(x => x.ValueChanged)
                .Select(x =>
                {
                    var imageWrapper = x.Value;
                    var imageResource = x.ImageResource;
                    // Case choice: a new wrapper is written; no wrapper but an existing Image
                    // means the field is cleared; both null means nothing to do, and the completed
                    // task still lets the flag reset.
                    if (imageWrapper is not null)
                    {
                        return SetFieldValueAsync(imageWrapper).ToObservable();
                    }
                    else if (imageResource is not null)
                    {
                        return ClearFieldValueAsync().ToObservable();
                    }
                    else
                    {
                        return Task.CompletedTask.ToObservable();
                    }
                })
                .Select(o => o.Materialize())
                .Switch()
                .Subscribe(_ => _propertyIsolationContainer.ValueHasChanged = false)
                .DisposeWith(disposables);

            // Rebuilds Image whenever the latest field history changes. Null histories are
            // skipped. A history that is not an image history, or has no Value, produces a null
            // Image. Each ResourceViewModel created here is added to the activation's disposables,
            // so it is disposed on deactivation rather than when it is replaced. Binding happens
            // on the main thread scheduler.
            IsolationContainer.WhenAnyValue(x => x.LatestFieldHistory)
                .Where(lh => lh is not null)
                .Select(lh =>
                {
                    var imageFormFieldHistory = lh as Business.Contract.Model.Form.Field.IImageFormFieldHistory;

                    if (imageFormFieldHistory?.Value is not null)
                    {
                        return _resourceViewModelFactory(imageFormFieldHistory.Value).DisposeWith(disposables);
                    }

                    return null;
                })
                .BindTo(this, t => t.Image, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Captures a photo with default photo and geolocation settings, then scales, compresses
        /// and wraps it with ImageSource.Camera and the converted geolocation. A missing result or
        /// photo, or a cancellation, yields null. A GeolocationCaptureException is shown as an
        /// error snackbar and also yields null.
        /// </summary>
        private async Task<IImageWrapper?> TakePhotoAsync()
        {
            try
            {
                var configuration = new PhotoCaptureWithGeolocationConfiguration.Builder
                {
                    PhotoCaptureConfiguration = new PhotoCaptureConfiguration.Builder().Build(),
                    GeolocationCaptureConfiguration =
                        new ApplicationService.Contract.Geolocation.GeolocationCaptureConfiguration.Builder()
                            .Build(),
                }.Build();

                var result = await _cameraWithGeolocationService.TakePictureWithGeolocationAsync(configuration);

                if (result?.PhotoCameraResult is null)
                {
                    return null;
                }

                return await WrapMediaResultAsync(
                    result.PhotoCameraResult,
                    ImageSource.Camera,
                    _geolocationCaptureConverter.Convert(result));
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (GeolocationCaptureException exception)
            {
                _snackbarMessageService.Show(
                    _snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(
                        exception.ToErrorMessage()));

                return null;
            }
        }

        /// <summary>
        /// The resource to edit comes from the latest image field history, not from the passed view
        /// model, which is only checked for null. If the history is missing, of another type, or
        /// has no value, it returns null. The resource is loaded and written to a temp file in its
        /// own format. The file must pass CanEditAsync, otherwise an exception is thrown. The
        /// edited file's format is taken from its extension, and the original metadata's
        /// ImageSource and GeolocationCapture are carried over to the new wrapper.
        /// </summary>
        private async Task<IImageWrapper?> MarkUpImage(ResourceViewModel? resourceViewModel)
        {
            if (resourceViewModel is null ||
                IsolationContainer.LatestFieldHistory is not Business.Contract.Model.Form.Field.IImageFormFieldHistory
                    imageFormFieldHistory ||
                imageFormFieldHistory.Value is not { } resource)
            {
                return null;
            }

            // The loaded stream and the input temp file are disposed when the method returns,
            // after the editor has finished with the file.
            using var imageStream = await resource.LoadResourceAsync();

            using var inputFile = await ConvertToTempFileAsync(imageStream, resource.FileFormatType);

            if (!await _imageEditorService.CanEditAsync(inputFile.FilePath))
            {
                throw new Exception($"Image cannot be edited -> [ResourceId: {resource.Id}, FileFormatTYpe: {resource.FileFormatType}]");
            }

            try
            {
                var result = await _imageEditorService.EditAsync(
                    new ImageEditingConfiguration.Builder
                        {
                            Title = FormFieldTemplate.Property,
                            FilePath = inputFile.FilePath,
                        }
                        .Build());

                // For example, an edited file ending in ".png" passes ".png" to FromExtension,
                // which decides the wrapper's format type.
                var editedFileFormatType =
                    Path.GetExtension(result.FilePath)
                        .FromExtension();

                // Direct cast: metadata of any other type throws InvalidCastException here,
                // outside the cancellation handler.
                var metaData =
                    (Business.Contract.Model.Form.Field.MetaData.IImageFormFieldHistoryMetaData)imageFormFieldHistory.MetaData;

                return new TempFileImageWrapper(
                    result,
                    editedFileFormatType,
                    metaData.ImageSource,
                    metaData.GeolocationCapture);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the media picker limited to one photo. The first picked item is cast to
        /// IPickingPhotoResult, and an empty result or a non-photo item becomes null, which
        /// WrapMediaResultAsync turns into a null wrapper. Gallery images are wrapped with
        /// ImageSource.Gallery and no geolocation. Cancellation and geolocation errors are handled
        /// as in TakePhotoAsync.
        /// </summary>
        private async Task<IImageWrapper?> PickImageFromGalleryAsync()
        {
            try
            {
                var result = await _mediaLibraryService.PickMediaAsync(
                    new MediaPickingConfiguration.Builder()
                        .WithMediaType(MediaType.Photo)
                        .WithSelectionLimit(1)
                        .Build());

                var photoResult = result?.FirstOrDefault() as IPickingPhotoResult;

                return await WrapMediaResultAsync(photoResult, ImageSource.Gallery);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (GeolocationCaptureException exception)
            {
                _snackbarMessageService.Show(
                    _snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(
                        exception.ToErrorMessage()));

                return null;
            }
        }

        /// <summary>
        /// Runs an AR measurement with default measurement and geolocation settings. A missing
        /// result or measurement yields null. Otherwise the AR scene capture is wrapped as a camera
        /// image with the converted geolocation, and a null scene capture also yields null through
        /// WrapMediaResultAsync.
        /// </summary>
        private async Task<IImageWrapper?> CaptureImageWithDistanceFromARAsync()
        {
            try
            {
                var configuration = new MeasurmentConfigurationWithGeolocationConfiguration.Builder
                {
                    MeasurmentConfiguration = new ApplicationService.Contract.AR.MeasurmentConfiguration.Builder().Build(),
                    GeolocationCaptureConfiguration =
                        new ApplicationService.Contract.Geolocation.GeolocationCaptureConfiguration.Builder()
                            .Build(),
                }.Build();

                var result = await _measurementService.MeasureWithGeolocationAsync(configuration);

                if (result?.MeasurementResult is null)
                {
                    return null;
                }

                return await WrapMediaResultAsync(
                    result?.MeasurementResult?.ARSceneCapture,
                    ImageSource.Camera,
                    _geolocationCaptureConverter.Convert(result));
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (GeolocationCaptureException exception)
            {
                _snackbarMessageService.Show(
                    _snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(
                        exception.ToErrorMessage()));

                return null;
            }
        }

        /// <summary>
        /// Turns a media result into a temp-file-backed wrapper. The source stream is scaled
        /// against the size bound, auto-compressed, and the compressed stream is written to a temp
        /// file named for the compressed type. The media result is disposed in finally, even when
        /// scaling or writing throws, unless autoDisposeMediaResult is false. A null input returns
        /// null before the try, so nothing is disposed.
        /// </summary>
        private async Task<IImageWrapper?> WrapMediaResultAsync(
            IMediaResult? mediaResult,
            ImageSource imageSource,
            GeolocationCapture? geolocationCapture = null,
            bool autoDisposeMediaResult = true)
        {
            if (mediaResult is null)
            {
                return null;
            }

            try
            {
                using var imageStream = _imageService.Scale(
                    mediaResult.GetStream(),
                    new Size(_imageSizeLimitWidth, _imageSizeLimitHeight));

                // The compressed image type is used both for the temp file extension and for the
                // wrapper's format, so the stored format can differ from the source's format.
                var result = _imageService.AutoCompress(imageStream);
                // The compressed stream is disposed only after the awaited temp file write has
                // finished reading it.
                using (result.ImageStream)
                {
                    return new TempFileImageWrapper(
                        await ConvertToTempFileAsync(result.ImageStream, result.ImageType),
                        result.ImageType,
                        imageSource,
                        geolocationCapture);
                }
            }
            finally
            {
                if (autoDisposeMediaResult)
                {
                    mediaResult.Dispose();
                }
            }
        }

        /// <summary>
        /// Does nothing without an image; otherwise it presents a modal preview built from the
        /// field's Property, the image's format and its async loader.
        /// </summary>
        private Task ViewImageInFullscreenAsync()
        {
            if (Image is null)
            {
                return Task.CompletedTask;
            }

            var previewViewModel = _documentPreviewViewModelFactory(
                DocumentPreviewViewModel.Options.From(
                    FormFieldTemplate.Property,
                    Image.FileFormatType,
                    Image.AsyncResourceLoader));

            return _navigationService.PresentModalAsync(previewViewModel);
        }

        /// <summary>
        /// The name factory builds "formImageField_" plus a new GUID and then applies the format's
        /// extension. Because the base name has no dot, ChangeExtension appends it: an extension of
        /// .png gives formImageField_{guid}.png.
        /// </summary>
        private Task<ApplicationService.Contract.File.ITempFile> ConvertToTempFileAsync(Stream imageStream, FileFormatType fileFormatType) =>
            _fileService.CreateTempFileFromStreamAsync(
                imageStream,
                () => Path.ChangeExtension($"formImageField_{Guid.NewGuid()}", fileFormatType.ToExtension()));

        #region Nested Types

        /// <summary>
        /// Holds at most one pending wrapper and owns it: each replace or clear disposes the
        /// previous one before dropping the reference.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public IImageWrapper? ImageWrapper { get; private set; }

            [Reactive] public bool ValueHasChanged { get; set; }

            /// <summary>
            /// A null wrapper returns early, which is how cancelled or failed captures leave the
            /// current value alone. Passing setValueChanged false swaps the wrapper without
            /// triggering the persist pipeline.
            /// </summary>
            public void ReplaceImageWrapper(IImageWrapper? imageWrapper, bool setValueChanged = true)
            {
                if (imageWrapper == null)
                {
                    return;
                }

                ImageWrapper?.Dispose();
                ImageWrapper = imageWrapper;

                if (setValueChanged)
                {
                    ValueHasChanged = true;
                }
            }

            /// <summary>
            /// Drops the pending wrapper. With the flag raised and an Image present, the
            /// WhenActivated pipeline then clears the field value.
            /// </summary>
            public void ClearImageWrapper(bool setValueChanged = true)
            {
                ImageWrapper?.Dispose();
                ImageWrapper = null;

                if (setValueChanged)
                {
                    ValueHasChanged = true;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True only while the field is editable and shows no image.
        /// </summary>
        private IObservable<bool> CanTakePhoto() => this
            .WhenAnyValue(x => x.IsEditable)
            .CombineLatest(
                this.WhenAnyValue(x => x.Image).Select(x => x is null),
                (isEditable, hasNoValue) =>
                {
                    return isEditable && hasNoValue;
                });

        private IObservable<bool> CanPickImageFromGallery() => this
            .WhenAnyValue(x => x.IsEditable)
            .CombineLatest(
                this.WhenAnyValue(x => x.Image).Select(x => x is null),
                (isEditable, hasNoValue) =>
                {
                    return isEditable && hasNoValue;
                });

        /// <summary>
        /// Measurement availability is read once, at subscription, through Observable.Return; later
        /// changes to IsAvailable are not observed.
        /// </summary>
        private IObservable<bool> CanCaptureImageWithDistanceFromAR() => this
            .WhenAnyValue(x => x.IsEditable)
            .CombineLatest(
                this.WhenAnyValue(x => x.Image).Select(x => x is null),
                Observable.Return(_measurementService.IsAvailable),
                (isEditable, hasNoValue, canMeasure) =>
                {
                    return isEditable && hasNoValue && canMeasure;
                });

        /// <summary>
        /// Switch moves to each new Image's IsDownloaded stream and drops the previous image's
        /// stream. With no image the result is false.
        /// </summary>
        private IObservable<bool> CanAccessImage() => this
            .WhenAnyValue(x => x.Image)
            .Select(imageResource =>
            {
                if (imageResource is null)
                {
                    return Observable.Return(false);
                }

                return imageResource.WhenAnyValue(r => r.IsDownloaded);
            })
            .Switch();

        /// <summary>
        /// True only while the field is editable and already shows an image.
        /// </summary>
        private IObservable<bool> CanClearFieldValue() => this
            .WhenAnyValue(x => x.IsEditable)
            .CombineLatest(
                this.WhenAnyValue(x => x.Image).Select(x => x is not null),
                (isEditable, hasValue) =>
                {
                    return isEditable && hasValue;
                });

        #endregion
    }
}
