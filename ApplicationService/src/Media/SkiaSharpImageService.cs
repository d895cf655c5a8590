/*
 * Decodes images with SkiaSharp to measure them, fit them into a size limit or a filled box,
 * rotate them, or pick the smallest encoding among several formats. Each public method wraps the
 * caller's stream in an SKManagedStream, builds an SKCodec from it and decodes a bitmap; most then
 * re-encode the result and return it as a new stream. The size and scaling methods rewind a
 * seekable input before decoding, and most rewind it again in a finally block so the caller can
 * read it afterwards. When no output format is given, the result is encoded in the format the
 * codec detected in the source.
 */
using ApplicationService.Contract.Media;
using Common.Contract;
using Common.Extension;
using Common.SkiaSharp.Extension;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace ApplicationService.Media
{
    public class SkiaSharpImageService : IImageService
    {
        /// <summary>
        /// Default candidate formats for AutoCompress, used whenever the caller passes no list of
        /// its own.
        /// </summary>
        private readonly IEnumerable<FileFormatType> _autoCompressFormatTypes;

        public SkiaSharpImageService(IEnumerable<FileFormatType> autoCompressFormatTypes)
        {
            autoCompressFormatTypes.AssertNotNull(nameof(autoCompressFormatTypes));
            _autoCompressFormatTypes = autoCompressFormatTypes;
        }

        /// <summary>
        /// Reports the dimensions of the pixel data as stored, with no orientation applied, so a
        /// photo stored as 4000x3000 with a RightTop origin is reported as 4000x3000.
        /// GetDisplayImageSize gives the size as displayed.
        /// </summary>
        public Size GetImageSize(Stream imageStream)
        {
            imageStream.AssertNotNull(nameof(imageStream));

            // Rewinding lets decoding start at the image header even if the caller has already
            // read from the stream.
            if (imageStream.CanSeek)
            {
                imageStream.Seek(0, SeekOrigin.Begin);
            }

            // The false argument keeps the caller's stream open when the wrapper is disposed.
            using (var managedStream = new SKManagedStream(imageStream, false))
            using (var codec = SKCodec.Create(managedStream))
            using (var rotatedBitmap = SKBitmap.Decode(codec))
            {
                var width = rotatedBitmap.Width;
                var height = rotatedBitmap.Height;

                return new Size(width, height);
            }
        }

        public Size GetDisplayImageSize(Stream imageStream)
        {
            imageStream.AssertNotNull(nameof(imageStream));

            if (imageStream.CanSeek)
            {
                imageStream.Seek(0, SeekOrigin.Begin);
            }

            try
            {
                using (var managedStream = new SKManagedStream(imageStream, false))
                using (var codec = SKCodec.Create(managedStream))
                using (var sourceBitmap = SKBitmap.Decode(codec))
                {
                    var width = sourceBitmap.Width;
                    var height = sourceBitmap.Height;

                    // The four origins whose names start with Left or Right mean the stored pixels
                    // are turned a quarter turn from display, so width and height swap; for
                    // example, 4000x3000 stored with LeftBottom is displayed as 3000x4000.
                    switch (codec.EncodedOrigin)
                    {
                        case SKEncodedOrigin.TopLeft:
                        case SKEncodedOrigin.TopRight:
                        case SKEncodedOrigin.BottomRight:
                        case SKEncodedOrigin.BottomLeft:
                            {
                                return new Size(width, height);
                            }
                        case SKEncodedOrigin.LeftTop:
                        case SKEncodedOrigin.RightTop:
                        case SKEncodedOrigin.RightBottom:
                        case SKEncodedOrigin.LeftBottom:
                            {
                                return new Size(height, width);
                            }
                        // An origin value not listed above keeps the stored dimensions.
                        default:
                            return new Size(width, height);
                    }
                }
            }
            finally
            {
                // Runs even when decoding throws, so the caller always gets the stream back at its
                // start.
                if (imageStream.CanSeek)
                {
                    imageStream.Seek(0, SeekOrigin.Begin);
                }
            }
        }

        /// <summary>
        /// Fits the oriented image inside outputImageSize with its aspect ratio kept, then centers
        /// it on a canvas of exactly that size filled with the background color. For a 2000x1000
        /// source and a 500x500 box, the ratios are 4 and 2, so the scale is 0.25; the image
        /// becomes 500x250 and is drawn at y=125, leaving bands above and below. A source smaller
        /// than the box gets a scale above 1 and is enlarged.
        /// </summary>
        public Stream ScaleAndFill(Stream imageStream, Size outputImageSize, Color? backgroundColor = null, FileFormatType? format = null, int quality = 75)
        {
            imageStream.AssertNotNull(nameof(imageStream));

            if (imageStream.CanSeek)
            {
                imageStream.Seek(0, SeekOrigin.Begin);
            }

            try
            {
                var color = backgroundColor ?? Color.White;

                // The decoded bitmap goes through RotateAccordingToOrigin with the codec's origin,
                // so all later measurements use the oriented image.
                using (var managedStream = new SKManagedStream(imageStream, false))
                using (var codec = SKCodec.Create(managedStream))
                using (var rotatedBitmap = SKBitmap.Decode(codec).RotateAccordingToOrigin(codec.EncodedOrigin))
                {
                    // Find the aspect ratio ratio for both dimension
                    var widthRatio = (float)rotatedBitmap.Width / outputImageSize.Width;
                    var heightRatio = (float)rotatedBitmap.Height / outputImageSize.Height;

                    // The largest ratio means that it's the smallest ratio between the ratio and 1
                    // We take only one ratio (the one in the limit) in order to preserve dimension ratio
                    var ratio = 1 / Math.Max(widthRatio, heightRatio);

                    // Create a temporary scaled image with max size
                    var tempImageInfo = rotatedBitmap.Info;
                    // The casts truncate, so a fractional size such as 500.25 becomes 500.
                    tempImageInfo.Width = (int)(ratio * rotatedBitmap.Width);
                    tempImageInfo.Height = (int)(ratio * rotatedBitmap.Height);
                    var tempBitmap = new SKBitmap(tempImageInfo);
                    // tempBitmap is not in a using block, so it has to be disposed by hand before
                    // throwing.
                    if (!rotatedBitmap.ScalePixels(tempBitmap, SKFilterQuality.High))
                    {
                        tempBitmap.Dispose();
                        throw new Exception("Cannot scale the input image");
                    }

                    // Create the output image with the background color
                    var outputImageInfo = rotatedBitmap.Info;
                    outputImageInfo.Width = outputImageSize.Width;
                    outputImageInfo.Height = outputImageSize.Height;
                    var outputImage = new SKBitmap(outputImageInfo);
                    using (var canvas = new SKCanvas(outputImage))
                    {
                        // Maps the System.Drawing color's channels one to one onto an SKColor,
                        // alpha included.
                        canvas.Clear(new SKColor(color.R, color.G, color.B, color.A));
                        // Offsets by half the leftover space on each axis to center the scaled
                        // image; the side that fills the box gets an offset of 0.
                        canvas.DrawBitmap(tempBitmap, (outputImage.Width - tempBitmap.Width) / 2f, (outputImage.Height - tempBitmap.Height) / 2f);
                    }

                    var encodedFormat = GetExpectedEncodedImageFormat(codec, format);
                    var resultStream = SKImage.FromBitmap(outputImage)
                        .Encode(encodedFormat, quality)
                        .AsStream();

                    // The intermediate bitmaps are disposed once encoding has produced the result
                    // data.
                    tempBitmap.Dispose();
                    outputImage.Dispose();

                    return resultStream;
                }
            }
            finally
            {
                if (imageStream.CanSeek)
                {
                    imageStream.Seek(0, SeekOrigin.Begin);
                }
            }
        }

        /// <summary>
        /// Fits the oriented image inside limitSize with its aspect ratio kept. When allowed, a
        /// landscape limit is turned to portrait for a portrait image: a 1920x1080 limit becomes
        /// 1080x1920 for a 3000x4000 photo, so the photo's long side uses the limit's long side.
        /// </summary>
        public Stream Scale(Stream imageStream, Size limitSize, bool allowLimitSizeRotation = true, bool allowUpsampling = false, FileFormatType? format = null, int quality = 75)
        {
            imageStream.AssertNotNull(nameof(imageStream));

            if (imageStream.CanSeek)
            {
                imageStream.Seek(0, SeekOrigin.Begin);
            }

            try
            {
                using (var managedStream = new SKManagedStream(imageStream, false))
                using (var codec = SKCodec.Create(managedStream))
                using (var rotatedBitmap = SKBitmap.Decode(codec).RotateAccordingToOrigin(codec.EncodedOrigin))
                {
                    if (allowLimitSizeRotation && limitSize.Width > limitSize.Height && rotatedBitmap.Height > rotatedBitmap.Width)
                    {
                        var limitWidth = limitSize.Height;
                        limitSize.Height = limitSize.Width;
                        limitSize.Width = limitWidth;
                    }

                    // Unless upsampling is allowed, an image strictly smaller than the limit on
                    // both sides is returned as the caller's own stream, not a re-encoded copy, so
                    // format and quality are ignored in that case. The finally block still rewinds
                    // it to the start.
                    if (!allowUpsampling && rotatedBitmap.Width < limitSize.Width && rotatedBitmap.Height < limitSize.Height)
                        return imageStream;

                    // The smaller ratio decides which side is bound by the limit. For a 4000x3000
                    // image and a 1920x1080 limit, hRatio is 0.48 and vRatio is 0.36, so the
                    // height becomes 1080 and the width round(4000*0.36)=1440. An image as large
                    // as the limit on one side still gets here and is re-encoded, for example
                    // 1920x500 in a 1920x1080 limit stays 1920x500.
                    var hRatio = (float)limitSize.Width / rotatedBitmap.Width;
                    var vRatio = (float)limitSize.Height / rotatedBitmap.Height;

                    int resultImageHeight;
                    int resultImageWidth;
                    if (vRatio < hRatio)
                    {
                        resultImageHeight = limitSize.Height;
                        var testResultImageWidth = Math.Round(rotatedBitmap.Width * vRatio, MidpointRounding.AwayFromZero);
                        // Clamping keeps a rounded value from going past the limit on the side
                        // that was not bound.
                        resultImageWidth = Math.Min(limitSize.Width, (int)testResultImageWidth);
                    }
                    else
                    {
                        resultImageWidth = limitSize.Width;
                        var testResultImageHeight = Math.Round(rotatedBitmap.Height * hRatio, MidpointRounding.AwayFromZero);
                        resultImageHeight = Math.Min(limitSize.Height, (int)testResultImageHeight);
                    }

                    // Scale the image
                    var imageInfo = rotatedBitmap.Info;
                    imageInfo.Width = resultImageWidth;
                    imageInfo.Height = resultImageHeight;

                    var scaled = new SKBitmap(imageInfo);
                    // ScalePixels reports failure by returning false, and the unused target bitmap
                    // is released before throwing.
                    if (!rotatedBitmap.ScalePixels(scaled, SKFilterQuality.High))
                    {
                        scaled.Dispose();
                        throw new Exception("Cannot scale the input image");
                    }

                    var encodedFormat = GetExpectedEncodedImageFormat(codec, format);
                    var resultStream = SKImage.FromBitmap(scaled)
                        .Encode(encodedFormat, quality)
                        .AsStream();
                    scaled.Dispose();

                    return resultStream;
                }
            }
            finally
            {
                if (imageStream.CanSeek)
                {
                    imageStream.Seek(0, SeekOrigin.Begin);
                }
            }
        }

        /// <summary>
        /// Caps the longer side at targetMaxPixelSize by scaling into a square box, where turning
        /// the limit would change nothing. Images smaller than the box on both sides come back as
        /// the input stream itself.
        /// </summary>
        public Stream Downsample(Stream imageStream, int targetMaxPixelSize, FileFormatType? format = null, int quality = 75)
        {
            return Scale(
                imageStream,
                new Size(targetMaxPixelSize, targetMaxPixelSize),
                allowLimitSizeRotation: false,
                allowUpsampling: false,
                format: format,
                quality: quality
            );
        }

        /// <summary>
        /// Encodes the oriented image in each candidate format and returns the smallest result
        /// together with its format. The stream is not rewound before decoding, so decoding starts
        /// at its current position; it is rewound only after encoding.
        /// </summary>
        public IAutoCompressResult AutoCompress(Stream imageStream, IEnumerable<FileFormatType> fileFormatTypes = null, int quality = 75)
        {
            using (var managedStream = new SKManagedStream(imageStream, false))
            using (var codec = SKCodec.Create(managedStream))
            using (var originalBitmap = SKBitmap.Decode(codec).RotateAccordingToOrigin(codec.EncodedOrigin))
            using (var image = SKImage.FromBitmap(originalBitmap))
            {
                if (fileFormatTypes == null)
                {
                    fileFormatTypes = _autoCompressFormatTypes;
                }

                // The transparency is managed only by PNG and WEBP format
                var compressTypes = fileFormatTypes;
                if (originalBitmap.AlphaType != SKAlphaType.Opaque)
                {
                    // Every format except Gif and Jpeg is marked as able to keep the alpha
                    // channel.
                    var transparencyFormats = fileFormatTypes.Select(format =>
                    {
                        var considered = format switch
                        {
                            FileFormatType.Gif => false,
                            FileFormatType.Jpeg => false,
                            _ => true,
                        };
                        return (format, considered);
                    }).ToList();

                    // When every candidate is Gif or Jpeg, the full list is kept and the image is
                    // encoded without its transparency rather than not at all.
                    if (transparencyFormats.Any(x => x.considered))
                    {
                        compressTypes = transparencyFormats
                            .Where(x => x.considered)
                            .Select(x => x.format)
                            .ToList();
                    }
                }

                // An empty list, given by the caller or configured in the constructor, ends here
                // with an exception.
                if (!compressTypes.Any())
                    throw new Exception("No specified auto compress file format");

                SKData smallestImage = null;
                FileFormatType bestFormatType = default;
                foreach (var format in compressTypes)
                {
                    // Convert throws for a non-image format type, which ends the whole call.
                    var data = image.Encode(Convert(format), quality);
                    // Because the comparison is strict, when two encodings have the same size the
                    // format listed first wins; a replaced winner's data is disposed.
                    if (smallestImage == null || smallestImage.Size > data.Size)
                    {
                        smallestImage?.Dispose();
                        smallestImage = data;
                        bestFormatType = format;
                    }
                }

                if (imageStream.CanSeek)
                {
                    imageStream.Seek(0, SeekOrigin.Begin);
                }

                // The returned stream reads the winning encoded data.
                return new AutoCompressResult
                {
                    ImageStream = smallestImage.AsStream(),
                    ImageType = bestFormatType
                };
            }
        }

        /// <summary>
        /// Turns the image by angle degrees, clockwise in SkiaSharp's y-down space, onto a
        /// transparent canvas large enough to hold the turned bounds. For 400x200 at 90 degrees the
        /// canvas is 200x400; at 45 degrees both sides are (int)(0.7071*600)=424. The source's
        /// stored orientation is not applied first.
        /// </summary>
        public Stream Rotate(Stream imageStream, double angle, FileFormatType? format = null, int quality = 75)
        {
            using (var managedStream = new SKManagedStream(imageStream))
            using (var codec = SKCodec.Create(managedStream))
            using (var sourceBitmap = SKBitmap.Decode(codec))
            {
                var rotation = Math.PI * angle / 180;
                // Taking absolute values keeps the bounding-box formula correct in every quadrant,
                // for example 135 or -45 degrees.
                var sine = (float)Math.Abs(Math.Sin(rotation));
                var cosine = (float)Math.Abs(Math.Cos(rotation));
                var originalWidth = sourceBitmap.Width;
                var originalHeight = sourceBitmap.Height;
                var rotatedWidth = (int)(cosine * originalWidth + sine * originalHeight);
                var rotatedHeight = (int)(cosine * originalHeight + sine * originalWidth);
                var rotatedBitmap = new SKBitmap(rotatedWidth, rotatedHeight, isOpaque: false);

                using (var canvas = new SKCanvas(rotatedBitmap))
                {
                    canvas.Clear();
                    // Moves the origin to the canvas center and rotates about it, then shifts back
                    // by half the source size so the source's center lands on the canvas center.
                    canvas.Translate(rotatedWidth / 2, rotatedHeight / 2);
                    canvas.RotateDegrees((float)angle);
                    canvas.Translate(-originalWidth / 2, -originalHeight / 2);
                    canvas.DrawBitmap(sourceBitmap, new SKPoint());
                }

                var encodedFormat = GetExpectedEncodedImageFormat(codec, format);
                return rotatedBitmap
                    .Encode(encodedFormat, quality)
                    .AsStream();
            }
        }

        /// <summary>
        /// Maps a file format type to a SkiaSharp encoder format; any type the switch does not list
        /// maps to Jpeg. A type that IsImage rejects throws instead, even though the switch has
        /// already picked a value.
        /// </summary>
        private SKEncodedImageFormat Convert(FileFormatType fileFormatType)
        {
            var caseImage = fileFormatType switch
            {
                FileFormatType.Jpeg => SKEncodedImageFormat.Jpeg,
                FileFormatType.Png => SKEncodedImageFormat.Png,
                FileFormatType.Webp => SKEncodedImageFormat.Webp,
                FileFormatType.Gif => SKEncodedImageFormat.Gif,
                _ => SKEncodedImageFormat.Jpeg,
            };
            
            if (!fileFormatType.IsImage())
                throw new Exception($"{fileFormatType} isn't an image type");

            return caseImage;
        }
        /// <summary>
        /// An explicit format wins; a null format, or one the switch does not list, falls back to
        /// the format the codec detected in the source.
        /// </summary>
        private static SKEncodedImageFormat GetExpectedEncodedImageFormat(SKCodec originalImageCodec, FileFormatType? format = null)
        {
            return format switch
            {
                FileFormatType.Jpeg => SKEncodedImageFormat.Jpeg,
                FileFormatType.Png => SKEncodedImageFormat.Png,
                FileFormatType.Webp => SKEncodedImageFormat.Webp,
                FileFormatType.Gif => SKEncodedImageFormat.Gif,
                _ => originalImageCodec.EncodedFormat
            };
        }

        /// <summary>
        /// Holds the encoded stream and chosen format returned by AutoCompress.
        /// </summary>
        private class AutoCompressResult : IAutoCompressResult
        {
            public Stream ImageStream { get; set; }
            public FileFormatType ImageType { get; set; }
        }
    }
}
