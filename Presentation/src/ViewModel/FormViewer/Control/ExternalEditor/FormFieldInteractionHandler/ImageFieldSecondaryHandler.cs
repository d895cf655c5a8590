/*
 * Handles a tap on an image form field by offering different actions depending on whether the
 * field already holds a value. When it is empty, the user picks an image from the gallery or, if
 * AR measurement is available, captures an AR scene with geolocation. The chosen media is scaled,
 * compressed and written to a temp file, then passed as an image wrapper to the resolved value
 * setter. When it holds a value, the user can preview the image in a modal or clear it. The
 * helpers return null on cancellation or failure, which makes HandleAsync return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Reactive.Linq;
using System.Drawing;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common;
using Common.Contract.Converter;
using Presentation.Contract.Service;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Media;
using Presentation.Contract.Service.AR;
using ApplicationService.Contract.File;
using Common.Contract;
using ApplicationService.Contract.Navigation;
using ApplicationService.Contract.Message;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Extension.Service.Geolocation;
using Presentation.ViewModel.DocumentPreview;
using Business.Contract.Model.Form.Field;
using Common.EnumConverter;
using Business.Contract.Model.Resource;
using Common.Extension;
using Business.Contract.Model.Common.Field.History.MetaData;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Model.Form.Field.MetaData;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.Resources;
using Presentation.Contract.Service.Geolocation;
using ApplicationService.Contract.AR;
using ApplicationService.Contract.Geolocation;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    internal partial class ImageFieldSecondaryHandler : FormFieldHandlerAbstractBase
    {
        /// <summary>
        /// Width and height form the Size bounding box passed to the image service's Scale call
        /// before compression.
        /// </summary>
        private const int _imageSizeLimitWidth = 1920;
        private const int _imageSizeLimitHeight = 1920;
        private readonly IARMeasurementWithGeolocationService _measurementService;
        private readonly IDialogService _dialogService;
        private readonly ITempFileMediaLibraryService _mediaLibraryService;
        /// <summary>
        /// Turns the combined AR measurement and geolocation result into the GeolocationCapture
        /// attached to the resulting image wrapper.
        /// </summary>
        private readonly IConverter<IResultWithGeolocation, GeolocationCapture> _geolocationCaptureConverter;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly IImageService _imageService;
        private readonly INavigationService _navigationService;
        private readonly IFileService _fileService;
        /// <summary>
        /// Called only inside the lambda given to PresentModalAsync, so a preview view model is
        /// built each time the modal is presented.
        /// </summary>
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;
        #region Constructors

        public ImageFieldSecondaryHandler(
            global::Common.Contract.Logger.ILogger logger,
            IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IDialogService dialogService,
            ITempFileMediaLibraryService mediaLibraryService,
            IARMeasurementWithGeolocationService measurementService,
            IConverter<IResultWithGeolocation, GeolocationCapture> geolocationCaptureConverter,
            IImageService imageService,
            IFileService fileService,
            INavigationService navigationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory)
            : base(logger, fieldTemplateHelper, formFieldValueSetterResolver)
        {
            // Every dependency is checked with AssertNotNull before any field is assigned, so a
            // missing registration surfaces at construction rather than on the first tap.
            logger.AssertNotNull(nameof(logger));
            dialogService.AssertNotNull(nameof(dialogService));
            mediaLibraryService.AssertNotNull(nameof(mediaLibraryService));
            measurementService.AssertNotNull(nameof(measurementService));
            geolocationCaptureConverter.AssertNotNull(nameof(geolocationCaptureConverter));
            imageService.AssertNotNull(nameof(imageService));
            fileService.AssertNotNull(nameof(fileService));
            navigationService.AssertNotNull(nameof(navigationService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));

            _dialogService = dialogService;
            _mediaLibraryService = mediaLibraryService;
            _measurementService = measurementService;
            _geolocationCaptureConverter = geolocationCaptureConverter;
            _imageService = imageService;
            _fileService = fileService;
            _navigationService = navigationService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;
        }

        #endregion

        #region FormFieldHandlerAbstractBase Implementation

        /// <summary>
        /// Returns true only when the value setter reports success for a set or clear. Disabled
        /// fields, dismissed dialogs, cancelled picks and the fullscreen preview all end in false.
        /// </summary>
        public override async Task<bool> HandleAsync(
            FormViewerFormFieldViewModel formField,
            FormViewerFieldBoxViewModel fieldBox,
            IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
        {
            // Routing is the caller's job; any non-image field reaching this handler is treated as
            // a programming error rather than ignored.
            if (formField.ContentType != FormFieldTemplateContentType.Image)
            {
                throw new Exception("Wrong form field content type.");
            }

            // A read-only field gets no dialog at all; the tap is only traced.
            if (!formField.IsEditable)
            {
                Logger.Trace($"Field {formField.FormFieldTemplate.Id} is disabled");
                return false;
            }

            // Resolved once before branching because the same typed setter serves both the set
            // path and the clear path.
            var formFieldValueSetter = FormFieldValueSetterResolver.GetFormFieldValueSetter<IImageWrapper>(formField.FormFieldTemplate);

            // A null or empty Value means no image has been stored yet, so the capture path runs.
            if (string.IsNullOrEmpty(formField.Value))
            {
                IImageWrapper imageWrapper = null;

                // The picker dialog appears only when AR can be offered; otherwise the gallery
                // opens directly, since a single option needs no choice.
                if (_measurementService.IsAvailable)
                {
                    var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                    {
                        Title = formField.Property,
                        Type = DialogConfiguration.DialogType.OptionPicker,
                        IsDismissable = true,
                        Buttons = new List<DialogButton>
                        {
                            new DialogButton("pick_from_gallery")
                            {
                                Title = Presentation.Resources.i18n.Strings.FormViewerImageFieldPickImageFromLibraryTitle
                            },
                            new DialogButton("ar_measurement")
                            {
                                Title = Presentation.Resources.i18n.Strings.FormViewerImageFieldCaptureARMeasurementsTitle
                            }
                        }
                    }.Build());

                    // The dialog is dismissable, and dismissing it leaves ButtonClicked null,
                    // which counts as a cancelled interaction.
                    if (dialogResult.ButtonClicked == null)
                    {
                        return false;
                    }

                    // These ids must match the ones given to the DialogButtons above; an unmatched
                    // id leaves imageWrapper null and the method returns false.
                    if (dialogResult.ButtonClicked.Id == "pick_from_gallery")
                    {
                        imageWrapper = await PickImageFromGalleryAsync();
                    }
                    else if (dialogResult.ButtonClicked.Id == "ar_measurement")
                    {
                        imageWrapper = await CaptureImageWithDistanceFromARAsync();
                    }
                }
                else
                {
                    imageWrapper = await PickImageFromGalleryAsync();
                }

                // Null here covers a cancelled pick, no selection, a non-photo result, a missing
                // measurement and a geolocation failure.
                if (imageWrapper == null)
                {
                    return false;
                }

                // The wrapper is disposed as soon as the setter's task completes, so the setter
                // has to finish with the wrapper's content before it returns.
                using (imageWrapper)
                {
                    return await formFieldValueSetter.SetFieldValueAsync(
                        formField.Context.Form,
                        formField.ToFormFieldWrapper(),
                        WrapAllFormFields(formFields),
                        imageWrapper,
                        DataInputInfo.Manual);
                }
            }
            else
            {
                var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                {
                    Title = formField.Property,
                    Type = DialogConfiguration.DialogType.OptionPicker,
                    IsDismissable = true,
                    Buttons = new List<DialogButton>
                    {
                        new DialogButton("view_fullscreen")
                        {
                            // Starts disabled and turns enabled once the latest history entry is
                            // image history whose value reports IsDownloaded true. For example,
                            // while that image is still downloading, the fullscreen option stays
                            // greyed out.
                            Title = Presentation.Resources.i18n.Strings.FormViewerImageFieldViewInFullscreen,
                            IsEnabled = formField.LatestHistoryObservable
                                .Select(h => h is IImageFormFieldHistory historyTyped && historyTyped.Value?.IsDownloaded() == true)
                                .StartWith(false)
                        },
                        new DialogButton("clear") { Title = Presentation.Resources.i18n.Strings.ButtonClearTitle }
                    }
                }.Build());

                if (dialogResult.ButtonClicked == null)
                {
                    return false;
                }

                // Viewing does not change the value, so this branch falls through to the final
                // return false.
                if (dialogResult.ButtonClicked.Id == "view_fullscreen")
                {
                    await ViewImageInFullscreenAsync(formField);
                }
                else if (dialogResult.ButtonClicked.Id == "clear")
                {
                    return await formFieldValueSetter.ClearFieldValueAsync(
                        formField.Context.Form,
                        formField.ToFormFieldWrapper(),
                        WrapAllFormFields(formFields),
                        DataInputInfo.Manual);
                }
            }

            return false;
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Requests at most one image. A null result list or an empty one yields null through
        /// FirstOrDefault, and a result that is not an IPickingPhotoResult becomes null through the
        /// cast. WrapMediaResultAsync returns null for both.
        /// </summary>
        private async Task<IImageWrapper> PickImageFromGalleryAsync()
        {
            try
            {
                var mediaResult = (await _mediaLibraryService.PickMediaAsync(new MediaPickingConfiguration.Builder()
                    .WithMediaType(MediaType.Image)
                    .WithSelectionLimit(1)
                    .Build()))?.FirstOrDefault();

                return await WrapMediaResultAsync(mediaResult as IPickingPhotoResult, ImageSource.Gallery);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        private async Task<IImageWrapper> CaptureImageWithDistanceFromARAsync()
        {
            try
            {
                // Both configurations are built with builder defaults, so this call sets no custom
                // measurement or geolocation options.
                var result = await _measurementService.MeasureWithGeolocationAsync(
                    new MeasurmentConfigurationWithGeolocationConfiguration.Builder
                    {
                        MeasurmentConfiguration = new MeasurmentConfiguration.Builder().Build(),
                        GeolocationCaptureConfiguration = new GeolocationCaptureConfiguration.Builder().Build()
                    }.Build());

                // A missing measurement is treated as a silent cancel with no message, unlike a
                // geolocation failure.
                if (result?.MeasurementResult == null)
                {
                    return null;
                }

                // Only the AR scene capture becomes the image, while geolocation is converted from
                // the whole result so it travels with the wrapper.
                return await WrapMediaResultAsync(
                    result?.MeasurementResult?.ARSceneCapture, 
                    ImageSource.Camera, 
                    _geolocationCaptureConverter.Convert(result));
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (GeolocationCaptureException ex)
            {
                // A geolocation failure is reported to the user as an error snackbar and the
                // capture is abandoned. Other exceptions propagate to the caller.
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(ex.ToErrorMessage()));
                return null;
            }
        }

        /// <summary>
        /// Scales the media stream to the 1920 by 1920 limit, lets AutoCompress choose the output
        /// stream and ImageType, writes that stream to a temp file, and wraps the file with its
        /// type, source and optional geolocation. The finally block disposes the media result by
        /// default even when scaling or writing throws.
        /// </summary>
        private async Task<IImageWrapper> WrapMediaResultAsync(
            IMediaResult mediaResult, 
            ImageSource imageSource,
            GeolocationCapture? geolocationCapture = null,
            bool autoDisposeMediaResult = true)
        {
            if (mediaResult == null)
            {
                return null;
            }

            try
            {
                using var imageStream = _imageService.Scale(mediaResult.GetStream(), new Size(_imageSizeLimitWidth, _imageSizeLimitHeight));
                var result = _imageService.AutoCompress(imageStream);
                // The compressed stream is disposed when the method exits, which happens only
                // after the awaited temp file write has finished reading it.
                using var compressedImageStream = result.ImageStream;

                // The image type reported by compression drives both the temp file extension and
                // the wrapper's declared format, so the two stay consistent.
                return new TempFileImageWrapper(await ConvertToTempFileAsync(result.ImageStream, result.ImageType), result.ImageType, imageSource, geolocationCapture);
            }
            finally
            {
                if (autoDisposeMediaResult)
                {
                    mediaResult?.Dispose();
                }
            }
        }

        private Task ViewImageInFullscreenAsync(FormViewerFormFieldViewModel formField)
        {
            // Without a stored value there is nothing to preview, so this returns an already
            // completed task.
            if (string.IsNullOrEmpty(formField.Value))
            {
                return Task.CompletedTask;
            }

            // The format comes from the field's history metadata. It falls back to JPEG when that
            // metadata is not image metadata or carries no ImageType.
            var imageFormFieldHistoryMetaData = formField.IsolationContainer.MetaData as IImageFormFieldHistoryMetaData;
            var fileFormat = imageFormFieldHistoryMetaData?.ImageType ?? FileFormatType.Jpeg;

            // The byte stream is decoded from the data URL in Value only when the preview asks for
            // content, not at navigation time.
            return _navigationService.PresentModalAsync(() => _documentPreviewViewModelFactory(DocumentPreviewViewModel.Options.From(
                formField.FormFieldTemplate.Property,
                fileFormat,
                () => Task.FromResult(formField.Value.FromDataURLToByteStream()))));
        }

        private Task<ITempFile> ConvertToTempFileAsync(Stream imageStream, FileFormatType fileFormatType)
        {
            // The name factory is passed to the file service rather than evaluated here, so every
            // temp file gets a fresh GUID-based name.
            return _fileService.CreateTempFileFromStreamAsync(imageStream, () =>
            {
                // The GUID contains no dot, so ChangeExtension appends the extension rather than
                // replacing part of the name. For example, a format whose extension is png yields
                // formImageField_<guid>.png.
                return Path.ChangeExtension(
                    $"formImageField_{Guid.NewGuid()}",
                    fileFormatType.ToExtension());
            });
        }

        #endregion
    }
}
