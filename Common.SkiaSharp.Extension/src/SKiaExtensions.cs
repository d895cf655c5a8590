/*
 * Converts colors between SkiaSharp and System.Drawing, and undoes the orientation stored in an
 * encoded image so its pixels come out upright. The stream overload reads the encoded origin
 * through an SKCodec. When no turn is needed it returns the same stream, rewound; otherwise it
 * decodes the image, passes the bitmap to the bitmap overload and re-encodes the result in the
 * source format. The bitmap overload draws the source onto a new bitmap through a canvas transform
 * chosen for each origin, swapping width and height for the four quarter-turn origins.
 */
using Common.Extension;
using SkiaSharp;
using System;
using System.Drawing;
using System.IO;

namespace Common.SkiaSharp.Extension
{
    public static class SKiaExtensions
    {
        /// <summary>
        /// Channel values are copied one to one; only the argument order differs, since FromArgb
        /// takes alpha first.
        /// </summary>
        public static Color ToColor(this SKColor color)
        {
            return Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
        }

        public static SKColor ToSKColor(this Color color)
        {
            // SKColor's constructor takes alpha last, so the order here is red, green, blue,
            // alpha.
            return new SKColor(color.R, color.G, color.B, color.A);
        }

        /// <summary>
        /// Rotate image bitmap to correct direction.
        /// </summary>
        /// <param name="bitmap">Image bitmap to be rotated.</param>
        /// <param name="origin">Origin in image from image stream.</param>
        public static SKBitmap RotateAccordingToOrigin(this SKBitmap bitmap, SKEncodedOrigin origin)
        {
            bitmap.AssertNotNull(nameof(bitmap));

            SKImageInfo imageInfo;
            // Each case builds a fresh bitmap from the source's info, so the caller owns the
            // result and must dispose it, while the source bitmap is left as it was. An origin
            // that matches no case leaves this null, and null is returned.
            SKBitmap resultBitmap = null;
            switch (origin)
            {
                case SKEncodedOrigin.TopLeft:
                    imageInfo = bitmap.Info;
                    imageInfo.Width = bitmap.Width;
                    imageInfo.Height = bitmap.Height;
                    resultBitmap = new SKBitmap(imageInfo);
                    bitmap.CopyTo(resultBitmap);

                    break;
                case SKEncodedOrigin.TopRight:
                    imageInfo = bitmap.Info;
                    imageInfo.Width = bitmap.Width;
                    imageInfo.Height = bitmap.Height;
                    resultBitmap = new SKBitmap(imageInfo);
                    using (SKCanvas canvas = new SKCanvas(resultBitmap))
                    {
                        // Mirrors about the vertical center line, so x maps to width - x; in a
                        // 100-wide image, column 10 lands on column 90.
                        canvas.Scale(-1, 1, bitmap.Width / 2f, 0);
                        canvas.DrawBitmap(bitmap, 0, 0);
                        canvas.Flush();
                    }

                    break;
                case SKEncodedOrigin.BottomRight:
                    imageInfo = bitmap.Info;
                    imageInfo.Width = bitmap.Width;
                    imageInfo.Height = bitmap.Height;
                    resultBitmap = new SKBitmap(imageInfo);
                    using (SKCanvas canvas = new SKCanvas(resultBitmap))
                    {
                        // A half turn about the center, which mirrors both axes at once.
                        canvas.RotateDegrees(180, bitmap.Width / 2f, bitmap.Height / 2f);
                        canvas.DrawBitmap(bitmap, 0, 0);
                        canvas.Flush();
                    }

                    break;
                case SKEncodedOrigin.BottomLeft:
                    imageInfo = bitmap.Info;
                    imageInfo.Width = bitmap.Width;
                    imageInfo.Height = bitmap.Height;
                    resultBitmap = new SKBitmap(imageInfo);
                    using (SKCanvas canvas = new SKCanvas(resultBitmap))
                    {
                        // Mirrors about the horizontal center line, so y maps to height - y.
                        canvas.Scale(1, -1, 0, bitmap.Height / 2f);
                        canvas.DrawBitmap(bitmap, 0, 0);
                        canvas.Flush();
                    }

                    break;
                case SKEncodedOrigin.LeftTop:
                    imageInfo = bitmap.Info;
                    // Quarter-turn origins swap the dimensions, so a 400x300 source gives a
                    // 300x400 target.
                    imageInfo.Width = bitmap.Height;
                    imageInfo.Height = bitmap.Width;
                    resultBitmap = new SKBitmap(imageInfo);
                    using (SKCanvas canvas = new SKCanvas(resultBitmap))
                    {
                        // Canvas transforms apply to drawn points in reverse order. Rotating by
                        // -90 sends (x, y) to (y, -x), the translate gives (y, h - x), and the
                        // flip about h/2 gives (y, x), which transposes the image across its main
                        // diagonal.
                        canvas.Scale(1, -1, 0, bitmap.Height / 2f);
                        canvas.Translate(0, bitmap.Height);
                        canvas.RotateDegrees(-90);
                        canvas.DrawBitmap(bitmap, 0, 0);
                        canvas.Flush();
                    }

                    break;
                case SKEncodedOrigin.RightTop:
                    imageInfo = bitmap.Info;
                    imageInfo.Width = bitmap.Height;
                    imageInfo.Height = bitmap.Width;
                    resultBitmap = new SKBitmap(imageInfo);
                    using (SKCanvas canvas = new SKCanvas(resultBitmap))
                    {
                        // Rotating by 90 sends (x, y) to (-y, x), and the shift by the source
                        // height gives (h - y, x). This is a clockwise quarter turn that keeps
                        // every pixel on the canvas.
                        canvas.Translate(bitmap.Height, 0);
                        canvas.RotateDegrees(90);
                        canvas.DrawBitmap(bitmap, 0, 0);
                        canvas.Flush();
                    }

                    break;
                case SKEncodedOrigin.RightBottom:
                    imageInfo = bitmap.Info;
                    imageInfo.Width = bitmap.Width;
                    imageInfo.Height = bitmap.Height;
                    // Works in two steps: a vertical flip into a temporary bitmap of the same
                    // size, then the LeftBottom turn. So (x, y) becomes (x, h - y) and then (h -
                    // y, w - x). The temporary is disposed only after the recursive call has drawn
                    // it into its own new bitmap.
                    using (var bottomBitmap = new SKBitmap(imageInfo))
                    {
                        using (SKCanvas canvas = new SKCanvas(bottomBitmap))
                        {
                            canvas.Scale(1, -1, 0, bitmap.Height / 2f);
                            canvas.DrawBitmap(bitmap, 0, 0);
                            canvas.Flush();
                        }
                        return RotateAccordingToOrigin(bottomBitmap, SKEncodedOrigin.LeftBottom);
                    }
                case SKEncodedOrigin.LeftBottom:
                    imageInfo = bitmap.Info;
                    imageInfo.Width = bitmap.Height;
                    imageInfo.Height = bitmap.Width;
                    resultBitmap = new SKBitmap(imageInfo);
                    using (SKCanvas canvas = new SKCanvas(resultBitmap))
                    {
                        // Rotating by -90 sends (x, y) to (y, -x), and the shift by the source
                        // width gives (y, w - x), a counter-clockwise quarter turn.
                        canvas.Translate(0, bitmap.Width);
                        canvas.RotateDegrees(-90);
                        canvas.DrawBitmap(bitmap, 0, 0);
                        canvas.Flush();
                    }

                    break;
            }

            return resultBitmap;
        }

        /// <summary>
        /// Rotate image stream to correct direction.
        /// </summary>
        public static Stream RotateAccordingToOrigin(this Stream imageStream)
        {
            if (imageStream == null)
            {
                return null;
            }

            // The codec reads from the stream, so the starting position is kept for rewinding when
            // the stream is returned unchanged.
            var originPosition = imageStream.Position;

            // Passing false keeps the wrapper from closing imageStream when the wrapper is
            // disposed, leaving that to the branches below.
            using (var iStream = new SKManagedStream(imageStream, false))
            using (var codec = SKCodec.Create(iStream))
            {
                // if there is no orientation, then don't rotate
                if (codec.EncodedOrigin == SKEncodedOrigin.TopLeft)
                {
                    // Tries to move back to the recorded start, so the caller can read the image
                    // again from where it began.
                    imageStream.TrySeek(originPosition);
                    return imageStream;
                }

                // On the rotating path the input stream is disposed here. The caller gets a new
                // stream holding the re-encoded image and must not reuse the one it passed in.
                using (imageStream)
                using (var bitmap = SKBitmap.Decode(codec).RotateAccordingToOrigin(codec.EncodedOrigin))
                using (var image = SKImage.FromBitmap(bitmap))
                {
                    // Encodes in the format the codec detected, with 100 as the quality argument,
                    // the top of Skia's 0 to 100 range; this matters for lossy formats such as
                    // JPEG.
                    return image.Encode(codec.EncodedFormat, 100).AsStream();
                }
            }
        }
    }
}
