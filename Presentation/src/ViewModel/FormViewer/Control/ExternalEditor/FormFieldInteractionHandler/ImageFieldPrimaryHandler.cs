/*
 * Handles a primary tap on an image form field by producing an image to store in the field. If the
 * field is empty, it takes a photo with geolocation, scales and compresses it, and writes it to a
 * temp file. If the field's latest history holds a downloaded image, it opens that image in the
 * image editor for markup. Otherwise it only shows an info snackbar. A produced image is handed to
 * the value setter resolved for the field's template as manual input and disposed afterwards. A
 * cancelled capture or edit yields no image, so nothing is written and the handler returns false.
 */
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Resource;
using Common.Contract;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension.Service.Geolocation;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service;
using Presentation.Contract.Service.Geolocation;
using Presentation.Contract.Service.Media;
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    internal partial class ImageFieldPrimaryHandler : FormFieldHandlerAbstractBase
    {
        /// <summary>
        /// Width and height are passed together as the size limit to IImageService.Scale. The limit
        /// applies only to camera photos; marked-up images are stored as the editor writes them.
        /// </summary>
        private const int _imageSizeLimitWidth = 1920;
        private const int _imageSizeLimitHeight = 1920;
        private readonly ITempFileCameraWithGeolocationService _cameraWithGeolocationService;
        private readonly IConverter<IResultWithGeolocation, GeolocationCapture> _geolocationCaptureConverter;
        private readonly IFileService _fileService;
        private readonly IImageService _imageService;
        private readonly IImageEditorService _imageEditorService;
        private readonly INavigationService _navigationService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        
        /// <summary>
        /// Wraps AssertNotNull so each constructor argument is checked under its own parameter name
        /// before it is stored.
        /// </summary>
        private void ValidateArgumentIsNotNull<T>(string argName, T arg) where T : class => arg.AssertNotNull(argName);
        public ImageFieldPrimaryHandler(
            ILogger logger,
            IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            ITempFileCameraWithGeolocationService cameraWithGeolocationService,
            IConverter<IResultWithGeolocation, GeolocationCapture> geolocationCaptureConverter,
            IFileService fileService,
            IImageService imageService,
            IImageEditorService imageEditorService,
            INavigationService navigationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
            : base(
                  logger,
                  fieldTemplateHelper,
                  formFieldValueSetterResolver)
        {
            // Only the services this class stores itself are checked here, plus the logger. The
            // template helper and value setter resolver go straight to the base constructor.
            this.ValidateArgumentIsNotNull(nameof(logger), logger);
            this.ValidateArgumentIsNotNull(nameof(cameraWithGeolocationService), cameraWithGeolocationService);
            this.ValidateArgumentIsNotNull(nameof(geolocationCaptureConverter), geolocationCaptureConverter);
            this.ValidateArgumentIsNotNull(nameof(fileService), fileService);
            this.ValidateArgumentIsNotNull(nameof(imageService), imageService);
            this.ValidateArgumentIsNotNull(nameof(imageEditorService), imageEditorService);
            this.ValidateArgumentIsNotNull(nameof(navigationService), navigationService);
            this.ValidateArgumentIsNotNull(nameof(snackbarMessageService), snackbarMessageService);
            this.ValidateArgumentIsNotNull(nameof(snackbarMessageConfigurationFactory), snackbarMessageConfigurationFactory);

            this._cameraWithGeolocationService = cameraWithGeolocationService;
            this._geolocationCaptureConverter = geolocationCaptureConverter;
            this._fileService = fileService;
            this._imageService = imageService;
            this._imageEditorService = imageEditorService;
            this._navigationService = navigationService;
            this._snackbarMessageService = snackbarMessageService;
            this._snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }

        /// <summary>
        /// Returns the value setter's result when an image was produced. Returns false when the
        /// field is not editable, when no image is available, or when capture or markup was
        /// cancelled.
        /// </summary>
        public override async Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
        {
            // Calling this handler for any non-image field is a programming error, so it throws
            // instead of returning false.
            if (formField.ContentType != FormFieldTemplateContentType.Image)
            {
                throw new Exception("Wrong form field content type.");
            }

            if (!formField.IsEditable)
            {
                this.Logger.Trace($"Field {formField.FormFieldTemplate.Id} is disabled");
                return false;
            }

            IImageWrapper imageWrapper = null;

            // An empty value means the field has no image yet, so the camera is used.
            if (string.IsNullOrEmpty(formField.Value))
            {
                imageWrapper = await this.TakePhotoAsync();
            }
            else if (formField.IsolationContainer.LatestFormFieldHistory is IImageFormFieldHistory imageFormFieldHistory && imageFormFieldHistory.Value?.IsDownloaded() == true)
            {
                // Markup is offered only when the latest history is image history whose value
                // reports that it is downloaded. Editing needs the image bytes to be available
                // locally.
                imageWrapper = await this.MarkUpImageAsync(formField);
            }
            else
            {
                // The field has a value whose image is not loaded. The user is informed, and
                // imageWrapper stays null, so the method returns false below.
                this.Logger.Debug($"Cannot markup unloaded image");
                this._snackbarMessageService.Show(this._snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(Strings.ImageMarkupUnavailableAsResourceFailedToLoad));
            }

            if (imageWrapper == null)
            {
                return false;
            }

            // The wrapper owns a temp file. Awaiting the setter inside the using block ensures the
            // setter has finished with the file before it is disposed.
            using (imageWrapper)
            {
                return await this.FormFieldValueSetterResolver.GetFormFieldValueSetter<IImageWrapper>(formField.FormFieldTemplate)
                    .SetFieldValueAsync(
                        formField.Context.Form,
                        formField.ToFormFieldWrapper(),
                        this.WrapAllFormFields(formFields),
                        imageWrapper,
                        DataInputInfo.Manual);
            }
        }

        /// <summary>
        /// Returns null when the user cancels, when the camera returns no result, or when
        /// geolocation capture fails. Any other exception propagates to HandleAsync.
        /// </summary>
        private async Task<IImageWrapper> TakePhotoAsync()
        {
            try
            {
                var photoCaptureWithGeolocationConfiguration = new PhotoCaptureWithGeolocationConfiguration.Builder
                {
                    PhotoCaptureConfiguration = new ApplicationService.Contract.Media.PhotoCaptureConfiguration.Builder().Build(),
                    GeolocationCaptureConfiguration = new ApplicationService.Contract.Geolocation.GeolocationCaptureConfiguration.Builder().Build()
                }.Build();

                var imageWithGeolocation = await this._cameraWithGeolocationService.TakePictureWithGeolocationAsync(photoCaptureWithGeolocationConfiguration);

                // A null overall result or a missing camera result is treated the same as
                // cancellation.
                if (imageWithGeolocation?.PhotoCameraResult == null)
                {
                    return null;
                }

                // The camera result, the scaled stream and the compressed stream are each disposed
                // here. The temp file is written from the compressed stream before those disposals
                // run.
                using (imageWithGeolocation.PhotoCameraResult)
                {
                    using (var imageStream = this._imageService.Scale(imageWithGeolocation.PhotoCameraResult.GetStream(), new System.Drawing.Size(_imageSizeLimitWidth, _imageSizeLimitHeight)))
                    {
                        // AutoCompress chooses the output format. Its ImageType sets both the temp
                        // file's extension and the wrapper's format, so the two always agree.
                        var autoCompressResult = this._imageService.AutoCompress(imageStream);

                        using (var formImageStream = autoCompressResult.ImageStream)
                        {
                            var formImageFormatType = autoCompressResult.ImageType;

                            // The wrapper is marked as coming from the camera. It carries the
                            // geolocation converted from the same capture result as the photo.
                            return new TempFileImageWrapper(await ConvertToTempFileAsync(formImageStream, formImageFormatType), formImageFormatType, ImageSource.Camera, this._geolocationCaptureConverter.Convert(imageWithGeolocation));
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancelling the camera is a normal outcome, so it yields no image and shows no
                // message.
                return null;
            }
            catch (GeolocationCaptureException e)
            {
                // A geolocation failure discards the photo and shows the error in a snackbar.
                this._snackbarMessageService.Show(this._snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(e.ToErrorMessage()));
                return null;
            }
        }

        /// <summary>
        /// Copies the current image resource to a temp file, lets the image editor mark it up, and
        /// wraps the edited file. The original image's source and geolocation are kept in the
        /// wrapper.
        /// </summary>
        private async Task<IImageWrapper> MarkUpImageAsync(FormViewerFormFieldViewModel formField)
        {
            var latestHistory = formField.IsolationContainer.LatestFormFieldHistory;

            // The history is read again here and checked independently of the check in
            // HandleAsync. A value that is not an IResource yields null.
            if (!(latestHistory is IImageFormFieldHistory imageFormFieldHistory) || !(imageFormFieldHistory.Value is IResource resource))
            {
                return null;
            }

            using (var imageStream = await resource.LoadResourceAsync())
            {
                // The input copy is disposed when this block ends, after the editor has returned.
                // The editor's result is a separate file that the returned wrapper owns.
                using (var inputFile = await ConvertToTempFileAsync(imageStream, resource.FileFormatType))
                {
                    // An image that cannot be edited throws instead of returning null. That
                    // exception propagates out of HandleAsync.
                    if (!await this._imageEditorService.CanEditAsync(inputFile.FilePath))
                    {
                        throw new Exception($"Image cannot be edited -> [ResourceId: {resource.Id}, FileFormatTYpe: {resource.FileFormatType}]");
                    }

                    try
                    {
                        var markedUpFile = await this._imageEditorService.EditAsync(new ApplicationService.Contract.Media.ImageEditingConfiguration.Builder
                        {
                            Title = formField.FormFieldTemplate.Property,
                            FilePath = inputFile.FilePath
                        }.Build());

                        // This cast throws InvalidCastException if the latest history's metadata
                        // is not image metadata.
                        var imageFormFieldHistoryMetaData = (IImageFormFieldHistoryMetaData)latestHistory.MetaData;
                        // The format is read from the edited file's extension, not taken from the
                        // resource, so it matches whatever file the editor wrote.
                        var fileFormatType = FileFormatTypeConverter.FromExtension(Path.GetExtension(markedUpFile.FilePath));

                        return new TempFileImageWrapper(
                            markedUpFile,
                            fileFormatType,
                            imageFormFieldHistoryMetaData.ImageSource,
                            imageFormFieldHistoryMetaData.GeolocationCapture);
                    }
                    catch (OperationCanceledException)
                    {
                        // Closing the editor without saving gives null, so the field keeps its
                        // current image.
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// The file name is built from a fresh GUID, for example formImageField_&lt;guid&gt;, and
        /// Path.ChangeExtension appends the extension for the given format. Two calls therefore
        /// never share a name, and the extension matches the image format.
        /// </summary>
        private Task<ITempFile> ConvertToTempFileAsync(Stream imageStream, FileFormatType fileFormatType)
        {
            return this._fileService.CreateTempFileFromStreamAsync(imageStream, () => Path.ChangeExtension($"formImageField_{Guid.NewGuid()}", FileFormatTypeConverter.ToExtension(fileFormatType)));
        }
    }
}
