/*
 * Checks the Android image decorator and the thumbnail service against JPEGs that SkiaSharp
 * encodes in memory from blank bitmaps. Each test gives its FileService a new GUID-named folder
 * under the temp path, so tests never share files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using ApplicationService.Android.File;
using ApplicationService.Android.Media;
using Common.Contract;
using ApplicationService.File;
using ApplicationService.Media;
using SkiaSharp;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// The Android image and thumbnail services work through the platform's bitmap decoder.
    /// </summary>
    public class AndroidImageServiceTests
    {
        [Fact]
        public void APhotoIsSampledDownInPowersOfTwoWhileItStaysAboveTheTarget()
        {
            var files = new FileService(Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString()));
            // The decorator wraps a SkiaSharp image service that supports only JPEG and PNG, plus
            // the file service it works with.
            var service = new AndroidImageServiceDecorator(new SkiaSharpImageService(new[] { FileFormatType.Jpeg, FileFormatType.Png }), files);
            using var bitmap = new SKBitmap(400, 300);
            using var photo = new MemoryStream(bitmap.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());

            // Sampling 400 × 300 down once gives 200 × 150. Halving again would give 100 × 75,
            // which is no longer above the target of 100, so sampling stops at 200 × 150.
            using var sampled = service.Downsample(photo, 100);

            Assert.Equal(new Size(200, 150), service.GetImageSize(sampled));
        }

        [Fact]
        public async Task AnImageThumbnailFillsItsSquare()
        {
            var files = new FileService(Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString()));
            using var bitmap = new SKBitmap(400, 200);
            using var photo = new MemoryStream(bitmap.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());

            // The 400 × 200 source has a 2:1 shape, but the result must decode to exactly 100 ×
            // 100, filling the requested square.
            using var thumbnail = await new AndroidFileThumbnailService(files).GenerateThumbnailAsync(photo, FileFormatType.Jpeg, new Size(100, 100));

            using var decoded = SKBitmap.Decode(thumbnail);
            Assert.Equal((100, 100), (decoded.Width, decoded.Height));
        }
    }
}
