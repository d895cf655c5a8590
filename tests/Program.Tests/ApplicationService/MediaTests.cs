/*
 * Runs the media decorators and the SkiaSharp image service against in-memory device results, and
 * checks what lands in temp files. The nested result classes record whether they were disposed,
 * and `Devices` and `Scan` hand back whatever results a test puts in them. Each decorator wraps
 * one of these device services together with `_fileService`, copies every result into a temp file,
 * and disposes the inner result. The image tests build their pictures with `Image` and
 * `RotatedJpeg` and check sizes and formats through `_imageService`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;
using ApplicationService.DataInput;
using ApplicationService.File;
using ApplicationService.Media;
using Common.Contract;
using SkiaSharp;
using Xunit;

namespace Program.Tests.ApplicationService
{
    /// <summary>
    /// Captured, picked and drawn media copied into temp files, and the image rules they rest on.
    /// </summary>
    public class MediaTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test writes under its own
        /// GUID folder below the temp path.
        /// </summary>
        private readonly FileService _fileService = new FileService(Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString()));
        /// <summary>
        /// The service is built with JPEG and PNG as its formats; AutoCompress is expected to
        /// return one of them.
        /// </summary>
        private readonly SkiaSharpImageService _imageService = new SkiaSharpImageService(new[] { FileFormatType.Jpeg, FileFormatType.Png });

        /// <summary>
        /// Base for every test result: `GetStream` wraps `Data` in a new MemoryStream on each call,
        /// so a decorator can read it any number of times. `Disposed` lets the tests check that the
        /// wrapped result was let go after copying. Because `FileFormatType` starts as Jpg, a page
        /// with no format set is stored with a ".jpg" extension.
        /// </summary>
        private class Media : IPickingMediaResult
        {
            public byte[] Data { get; set; }
            public bool Disposed { get; private set; }
            public MediaType MediaType { get; set; }
            public FileFormatType FileFormatType { get; set; } = FileFormatType.Jpg;
            public long? Length => Data.Length;
            public string Name { get; set; }
            public Stream GetStream() => new MemoryStream(Data);
            public void Dispose() => Disposed = true;
        }

        /// <summary>
        /// These empty subclasses only add interfaces, so a test can check that a decorator keeps
        /// the kind of each result it is given.
        /// </summary>
        private class Photo : Media, IPhotoCameraResult, IPickingPhotoResult
        {
        }

        private class Video : Media, IPickingVideoResult
        {
        }

        private class Page : Media, IDocumentScanMediaResult
        {
        }

        /// <summary>
        /// Serves as both the scanning service and its result: `ScanDocumentAsync` returns the same
        /// object, so after the decorated result is disposed the test can read `Disposed` here.
        /// </summary>
        private class Scan : IDocumentScanResult, IDocumentScanningService
        {
            public string DocumentTitle => "Delivery note";
            public IEnumerable<IDocumentScanMediaResult> Pages { get; set; }
            public bool Disposed { get; private set; }
            public bool IsSupported => true;
            public Task<IDocumentScanResult> ScanDocumentAsync(DocumentScanningConfiguration configuration) => Task.FromResult<IDocumentScanResult>(this);
            public void Dispose() => Disposed = true;
        }

        /// <summary>
        /// One object behind the camera, library and signature interfaces; each call returns the
        /// matching property as set by the test. `CaptureVideoAsync` returns null and
        /// `CaptureMediaAsync` returns the photo.
        /// </summary>
        private class Devices : ICameraService, IMediaLibraryService, ISignatureInputService
        {
            public IPhotoCameraResult Photo { get; set; }
            public IEnumerable<IPickingMediaResult> Picked { get; set; }
            public DataInputResult<byte[]> Signature { get; set; }
            public Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration) => Task.FromResult(Photo);
            public Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration) => Task.FromResult<IVideoCameraResult>(null);
            public Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration p, VideoCaptureConfiguration v) => Task.FromResult<ICameraResult>(Photo);
            public Task<IEnumerable<IPickingMediaResult>> PickMediaAsync(MediaPickingConfiguration configuration) => Task.FromResult(Picked);
            public Task<DataInputResult<byte[]>> InputSignatureAsync(SignatureInputConfiguration configuration) => Task.FromResult(Signature);
        }

        /// <summary>
        /// Encodes a solid bitmap at quality 90. With `opaque` false, every pixel is transparent;
        /// the PNG transparency test depends on this.
        /// </summary>
        private static byte[] Image(int width, int height, SKEncodedImageFormat format = SKEncodedImageFormat.Jpeg, bool opaque = true)
        {
            using var bitmap = new SKBitmap(width, height, opaque);
            bitmap.Erase(opaque ? SKColors.SteelBlue : SKColors.Transparent);
            return SKImage.FromBitmap(bitmap).Encode(format, 90).ToArray();
        }

        /// <summary>
        /// A JPEG whose EXIF orientation (6) says the stored pixels are shown turned a quarter right.
        /// </summary>
        private static byte[] RotatedJpeg(int width, int height)
        {
            var exif = new byte[] { 0xFF, 0xE1, 0, 0x22, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0, (byte)'I', (byte)'I', 0x2A, 0, 8, 0, 0, 0, 1, 0, 0x12, 1, 3, 0, 1, 0, 0, 0, 6, 0, 0, 0, 0, 0, 0, 0 };
            var jpeg = Image(width, height);
            // Inserts the extra segment straight after the two-byte JPEG start marker, so it comes
            // before all the encoder's own segments.
            return jpeg.Take(2).Concat(exif).Concat(jpeg.Skip(2)).ToArray();
        }

        [Fact]
        public async Task TakenPictureIsTurnedUprightIntoATempFile()
        {
            var photo = new Photo { Data = RotatedJpeg(40, 20) };
            // The EXIF decorator sits inside and the temp-file decorator outside, so the file
            // written holds the already turned pixels.
            var service = new TempFileCameraServiceDecorator(new ExifRotateCameraServiceDecorator(new Devices { Photo = photo }), _fileService);

            var result = await service.TakePictureAsync(new PhotoCaptureConfiguration.Builder().Build());
            using (var stream = result.GetStream())
            {
                // The stored 40×20 pixels read back as 20×40, so the pixels themselves were
                // turned, not just tagged.
                Assert.Equal(new Size(20, 40), _imageService.GetImageSize(stream));
            }

            Assert.Equal(".jpg", Path.GetExtension(result.FilePath));
            // The source bytes are left as they were: their display size, which takes the
            // orientation into account, is 20×40.
            Assert.Equal(new Size(20, 40), _imageService.GetDisplayImageSize(new MemoryStream(photo.Data)));
            Assert.True(photo.Disposed);
            result.Dispose();
            // Disposing the result deletes its temp file.
            Assert.False(File.Exists(result.FilePath));
        }

        [Fact]
        public async Task PickedMediaKeepTheirKindNameAndContent()
        {
            var photo = new Photo { Data = Image(4, 4), Name = "a.jpg" };
            var video = new Video { Data = new byte[] { 1, 2, 3 }, MediaType = MediaType.Video, FileFormatType = FileFormatType.Mp4, Name = "b.mp4" };
            var service = new TempFileMediaLibraryServiceDecorator(new Devices { Picked = new Media[] { photo, video } }, _fileService);

            // The decorator is expected to keep the input order; index 0 is the photo and index 1
            // the video.
            var results = (await service.PickMediaAsync(null)).ToList();

            Assert.IsAssignableFrom<IPickingPhotoResult>(results[0]);
            Assert.IsAssignableFrom<IPickingVideoResult>(results[1]);
            Assert.False(results[1] is IPickingPhotoResult);
            Assert.Equal(new[] { "a.jpg", "b.mp4" }, results.Select(r => r.Name));
            // The video bytes are copied as they are, with no decoding.
            Assert.Equal(video.Data, File.ReadAllBytes(results[1].FilePath));
            Assert.True(photo.Disposed && video.Disposed);
        }

        /// <summary>
        /// A single pick of a file that is neither a photo nor a video gives one null entry (as the
        /// Android picker does), which stays null: the caller leaves its field unchanged.
        /// </summary>
        [Fact]
        public async Task APickedNullEntryStaysNull()
        {
            var service = new TempFileMediaLibraryServiceDecorator(new Devices { Picked = new Media[] { null } }, _fileService);

            // The sequences are compared item by item: one null in gives one null out, with no
            // exception.
            Assert.Equal(new ITempFilePickingMediaResult[] { null }, await service.PickMediaAsync(null));
        }

        [Fact]
        public async Task ScannedPagesBecomeTempFilesInScanOrder()
        {
            // Only the second page sets PNG; the first keeps the default, Jpg.
            var scan = new Scan { Pages = new[] { new Page { Data = new byte[] { 1 } }, new Page { Data = new byte[] { 2 }, FileFormatType = FileFormatType.Png } } };

            var result = await new TempFileDocumentScanningService(scan, _fileService).ScanDocumentAsync(null);
            var files = result.Pages.Select(p => p.FilePath).ToList();
            var contents = files.SelectMany(File.ReadAllBytes).ToArray();
            var extensions = files.Select(Path.GetExtension).ToList();
            // Paths, contents and extensions are read before disposal, so the assertions below can
            // check what disposal removes: the pages, the wrapped scan and the files.
            result.Dispose();

            // The title is passed through from the wrapped scan and can still be read after
            // disposal.
            Assert.Equal("Delivery note", result.DocumentTitle);
            Assert.Equal(new byte[] { 1, 2 }, contents);
            Assert.Equal(new[] { ".jpg", ".png" }, extensions);
            Assert.True(scan.Disposed);
            Assert.Empty(result.Pages);
            Assert.DoesNotContain(files, File.Exists);
        }

        [Fact]
        public async Task SignatureIsStoredInTheFormatItWasDrawnIn()
        {
            var devices = new Devices { Signature = DataInputResult<byte[]>.Set(Image(8, 8, SKEncodedImageFormat.Png)) };
            var service = new TempFileSignatureInputServiceDecorator(devices, _fileService);

            var signature = (await service.InputSignatureAsync(null)).Value;
            // A Set with a null value must come back as a Set with a null value and no file. A
            // Clear must come back as a Clear.
            devices.Signature = DataInputResult<byte[]>.Set(null);
            var empty = await service.InputSignatureAsync(null);
            devices.Signature = DataInputResult<byte[]>.Clear;

            Assert.Equal(FileFormatType.Png, signature.FileFormatType);
            Assert.Equal(".png", Path.GetExtension(signature.FilePath));
            Assert.Equal((DataInputResultAction.Set, null), (empty.Action, empty.Value));
            Assert.Equal(DataInputResultAction.Clear, (await service.InputSignatureAsync(null)).Action);
        }

        [Fact]
        public void ScaleTurnsALandscapeLimitForAPortraitImage()
        {
            using var portrait = new MemoryStream(Image(200, 300));

            // The portrait is 200×300 and the limit 150×100. When the limit may be rotated it
            // becomes 100×150, and the scale factor is 0.5, giving 100×150. Without rotation the
            // factor is min(150/200, 100/300) = 1/3, giving 66.7 rounded to 67 by 100.
            Assert.Equal(new Size(100, 150), _imageService.GetImageSize(_imageService.Scale(portrait, new Size(150, 100))));
            Assert.Equal(new Size(67, 100), _imageService.GetImageSize(_imageService.Scale(portrait, new Size(150, 100), allowLimitSizeRotation: false)));
            // When the image already fits the limit, the same stream instance is returned, not a
            // copy.
            Assert.Same(portrait, _imageService.Scale(portrait, new Size(400, 400)));
            // A downsample limit of 300 that the longer side already meets leaves 200×300
            // unchanged.
            Assert.Equal(new Size(200, 300), _imageService.GetImageSize(_imageService.Downsample(portrait, 300)));
        }

        [Fact]
        public void AutoCompressKeepsTransparencyInAFormatThatHoldsIt()
        {
            // A fully transparent PNG must not be turned into a format without alpha, such as
            // JPEG, by compression.
            var result = _imageService.AutoCompress(new MemoryStream(Image(16, 16, SKEncodedImageFormat.Png, opaque: false)));

            Assert.Equal(FileFormatType.Png, result.ImageType);
            Assert.Equal(new Size(16, 16), _imageService.GetImageSize(result.ImageStream));
        }
    }
}
