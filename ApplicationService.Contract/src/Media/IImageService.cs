/*
 * Synchronous image operations on streams: reading the raw and display sizes, scaling, filling,
 * downsampling, rotating and auto-compressing, each returning a stream.
 */
using Common.Contract;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace ApplicationService.Contract.Media
{
    public interface IImageService
    {
        Size GetImageSize(Stream imageStream);

        Size GetDisplayImageSize(Stream imageStream);

        /// <summary>
        /// On every encoding method the output format is optional and quality defaults to 75.
        /// </summary>
        Stream ScaleAndFill(Stream imageStream, Size outputImageSize, Color? backgroundColor = null, FileFormatType? format = null, int quality = 75);

        /// <summary>
        /// By default the limit size may be rotated to fit, and upsampling is off.
        /// </summary>
        Stream Scale(Stream imageStream, Size limitSize, bool allowLimitSizeRotation = true, bool allowUpsampling = false, FileFormatType? format = null, int quality = 75);

        /// <summary>
        /// targetMaxPixelSize is a single int bound rather than a Size.
        /// </summary>
        Stream Downsample(Stream imageStream, int targetMaxPixelSize, FileFormatType? format = null, int quality = 75);

        Stream Rotate(Stream imageStream, double angle, FileFormatType? format = null, int quality = 75);

        /// <summary>
        /// The candidate format list defaults to null; the format actually used comes back in
        /// ImageType.
        /// </summary>
        IAutoCompressResult AutoCompress(Stream imageStream, IEnumerable<FileFormatType> fileFormatTypes = null, int quality = 75);
    }
}
