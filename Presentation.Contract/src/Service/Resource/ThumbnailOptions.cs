/*
 * Thumbnail request options, made of an optional size and a file format that defaults to Jpeg. The
 * constructor is private, so values normally come from the static factories.
 */
using System.Drawing;
using Common.Contract;

namespace Presentation.Contract.Service.Resource
{
    public struct ThumbnailOptions
    {
        private ThumbnailOptions(Size? size, FileFormatType thumbnailFormatType)
        {
            Size = size;
            ThumbnailFormatType = thumbnailFormatType;
        }

        public Size? Size { get; }
        public FileFormatType ThumbnailFormatType { get; }

        /// <summary>
        /// Gives the same result as From() with no arguments: no size, and Jpeg format.
        /// </summary>
        public static ThumbnailOptions Default() => From(thumbnailFormatType: FileFormatType.Jpeg);

        public static ThumbnailOptions From(Size? size = null, FileFormatType thumbnailFormatType = FileFormatType.Jpeg) => new ThumbnailOptions(size, thumbnailFormatType);
    }
}
