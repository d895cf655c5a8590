/*
 * Base for media results that carry a stream with its file format and an optional length.
 * GetStream hands out the held stream itself, and Dispose disposes it when one is set.
 */
using Common;
using Common.Contract;
using System.IO;
using ApplicationService.Contract.Media;

namespace ApplicationService.Android.Media
{
    internal abstract class MediaResult : IMediaResult
    {
        public abstract MediaType MediaType { get; }
        public FileFormatType FileFormatType { get; set; }
        public Stream Stream { get; set; }
        public long? Length { get; set; }

        public Stream GetStream()
        {
            return Stream;
        }

        public void Dispose()
        {
            Stream?.Dispose();
        }
    }
}
