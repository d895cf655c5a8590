/*
 * Media result for a file that an OSC camera exposes by URI, downloaded over HTTP when its stream
 * is requested.
 */
namespace ApplicationService.Media.ExternalCamera.OSC
{
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Threading.Tasks;
    using ApplicationService.Contract.Extension.File;
    using ApplicationService.Contract.Media;
    using Common.Contract;
    using Common.EnumConverter;

    public class OSCMediaResult : IAsyncMediaResult
    {
        private readonly Uri _fileUri;

        public OSCMediaResult(Uri fileUri)
        {
            _fileUri = fileUri;
            // The format comes from the extension of the URI path, e.g. "/files/a.jpg" gives
            // ".jpg", and query strings are ignored.
            this.FileFormatType = FileFormatTypeConverter.FromExtension(Path.GetExtension(_fileUri.AbsolutePath));
        }

        public MediaType MediaType { get; set; }

        public FileFormatType FileFormatType { get; }

        /// <summary>
        /// Size is unknown before download.
        /// </summary>
        public long? Length => null;

        public Stream GetStream()
        {
            // Blocks the calling thread until the async download stream is available.
            return GetStreamAsync().Result;
        }

        public Task<Stream> GetStreamAsync()
        {
            // Each call issues a new HTTP request, so every stream is a separate download.
            return new HttpClient().GetStreamAsync(_fileUri);
        }

        public void Dispose()
        {
        }
    }
}
