/*
 * Tests RotateAccordingToOrigin on bitmaps and on encoded streams. The Row helper builds
 * single-row bitmaps, so where each colour ends up shows how the columns moved.
 */
using System.IO;
using Common.SkiaSharp.Extension;
using SkiaSharp;
using Xunit;

namespace Program.Tests.Common.Skia
{
    public class SkiaExtensionTests
    {
        /// <summary>
        /// Builds a bitmap N pixels wide and 1 pixel high, with the colours placed left to right.
        /// </summary>
        private static SKBitmap Row(params SKColor[] colors)
        {
            var bitmap = new SKBitmap(colors.Length, 1);
            for (var x = 0; x < colors.Length; x++)
            {
                bitmap.SetPixel(x, 0, colors[x]);
            }

            return bitmap;
        }

        [Fact]
        public void MirroredOriginFlipsEveryColumnAlsoForAnOddWidth()
        {
            using var source = Row(SKColors.Red, SKColors.Lime, SKColors.Blue);
            // TopRight is a horizontal mirror. With three columns the middle one maps onto itself,
            // which checks that an odd width is handled without skipping or doubling a column.
            using var result = source.RotateAccordingToOrigin(SKEncodedOrigin.TopRight);

            Assert.Equal(new[] { SKColors.Blue, SKColors.Lime, SKColors.Red }, new[] { result.GetPixel(0, 0), result.GetPixel(1, 0), result.GetPixel(2, 0) });
        }

        [Fact]
        public void QuarterTurnsSwapTheSidesAndTurnTheRightWay()
        {
            using var source = Row(SKColors.Red, SKColors.Blue);

            // RightTop turns clockwise: the left end goes to the top.
            using var clockwise = source.RotateAccordingToOrigin(SKEncodedOrigin.RightTop);
            // A quarter turn swaps the sides, so 2×1 becomes 1×2.
            Assert.Equal((1, 2), (clockwise.Width, clockwise.Height));
            Assert.Equal(SKColors.Red, clockwise.GetPixel(0, 0));

            using var anticlockwise = source.RotateAccordingToOrigin(SKEncodedOrigin.LeftBottom);
            // Turning anticlockwise, the right end (Blue) goes to the top.
            Assert.Equal(SKColors.Blue, anticlockwise.GetPixel(0, 0));
        }

        [Fact]
        public void AStreamWithoutOrientationComesBackUntouchedAtItsStart()
        {
            using var source = Row(SKColors.Red, SKColors.Blue);
            // The PNG written here carries no orientation, so nothing should be rotated.
            var stream = new MemoryStream(SKImage.FromBitmap(source).Encode(SKEncodedImageFormat.Png, 100).ToArray());

            // With no orientation the same stream instance comes back, positioned at 0 so the
            // caller can read it from the start.
            Assert.Same(stream, stream.RotateAccordingToOrigin());
            Assert.Equal(0, stream.Position);
        }
    }
}
