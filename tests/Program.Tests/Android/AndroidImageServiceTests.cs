using System;
using System.Drawing;
using System.IO;
using ApplicationService.Android.Media;
using Common.Contract;
using ApplicationService.File;
using ApplicationService.Media;
using SkiaSharp;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// The Android image service samples a photo down through the platform's bitmap decoder.
    /// </summary>
    public class AndroidImageServiceTests
    {
        [Fact]
        public void APhotoIsSampledDownInPowersOfTwoWhileItStaysAboveTheTarget()
        {
            var files = new FileService(Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString()));
            var service = new AndroidImageServiceDecorator(new SkiaSharpImageService(new[] { FileFormatType.Jpeg, FileFormatType.Png }), files);
            using var bitmap = new SKBitmap(400, 300);
            using var photo = new MemoryStream(bitmap.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());

            using var sampled = service.Downsample(photo, 100);

            Assert.Equal(new Size(200, 150), service.GetImageSize(sampled));
        }
    }
}
