/*
 * Presents a temporary file as an image with a format, a source and an optional geolocation. The
 * stream provider opens the temp file for reading each time it is invoked. The wrapper owns the
 * temp file: disposing the wrapper disposes the file.
 */
using Business.Contract.Model.Common;
using Common.Contract;
using System;
using System.IO;
using File = ApplicationService.Contract.File;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    internal class TempFileImageWrapper : IImageWrapper, IDisposable
    {
        private readonly File.ITempFile _tempFile;

        public TempFileImageWrapper(File.ITempFile tempFile, FileFormatType fileFormatType, ImageSource imageSource, GeolocationCapture? geolocationCapture = null)
        {
            _tempFile = tempFile;
            FileFormatType = fileFormatType;
            // The provider calls OpenRead on every invocation rather than holding one stream open.
            ImageStreamProvider = () => ApplicationService.Contract.Extension.File.ITempFileExtensions.OpenRead(_tempFile);
            ImageSource = imageSource;
            GeolocationCapture = geolocationCapture;
        }

        public Func<Stream> ImageStreamProvider { get; }

        public ImageSource ImageSource { get; }

        public GeolocationCapture? GeolocationCapture { get; }

        public FileFormatType FileFormatType { get; }

        public void Dispose()
        {
            _tempFile.Dispose();
        }
    }
}
