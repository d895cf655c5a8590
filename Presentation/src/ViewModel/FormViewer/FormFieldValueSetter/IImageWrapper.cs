/*
 * Disposable wrapper around an image. It offers a function that yields the image stream, its
 * ImageSource, an optional GeolocationCapture that may be null, and its FileFormatType.
 */
using System;
using System.IO;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History.MetaData;
using Common.Contract;
using Newtonsoft.Json;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public interface IImageWrapper : IDisposable
    {
        Func<Stream> ImageStreamProvider { get; }
        ImageSource ImageSource { get; }
        GeolocationCapture? GeolocationCapture { get; }
        FileFormatType FileFormatType { get; }
    }
}
