// Stands in for ZXing.Net.Mobile's scanner: the host has no camera, so what the camera sees is the picture that the
// PROGRAM_CAMERA_IMAGE setting names, decoded by ZXing.Net for the formats asked; with no such setting (or no code in
// the picture) Scan gives null, as when the user leaves the scanner. Its options and bottom text are kept.
using System.Collections.Generic;
using System.Threading.Tasks;
using SkiaSharp;

namespace ZXing.Mobile
{
    public partial class MobileBarcodeScanner
    {
        /// <summary>
        /// The setting (environment) that names the picture the camera sees, read as a scan starts.
        /// </summary>
        public const string CameraImageVariable = "PROGRAM_CAMERA_IMAGE";

        private TaskCompletionSource<Result> _scan;

        public string BottomText { get; set; }

        public MobileBarcodeScanningOptions Options { get; private set; }

        public static void Initialize(global::Android.App.Application application)
        {
        }

        public void AutoFocus()
        {
        }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            Options = options;
            _scan = new TaskCompletionSource<Result>();
            _scan.TrySetResult(Decode(System.Environment.GetEnvironmentVariable(CameraImageVariable), options));
            return _scan.Task;
        }

        public void Cancel() => _scan?.TrySetResult(null);

        /// <summary>
        /// The code of the formats asked that the picture at the path shows; null with no picture or no such code.
        /// </summary>
        private static Result Decode(string path, MobileBarcodeScanningOptions options)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            using var picture = SKBitmap.Decode(path);
            if (picture == null)
            {
                return null;
            }

            using var pixels = picture.Copy(SKColorType.Bgra8888);
            var reader = new BarcodeReaderGeneric { AutoRotate = true };
            reader.Options.TryHarder = true;
            reader.Options.PossibleFormats = options?.PossibleFormats;
            return reader.Decode(new RGBLuminanceSource(pixels.Bytes, pixels.Width, pixels.Height, RGBLuminanceSource.BitmapFormat.BGRA32));
        }
    }

    public partial class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}
