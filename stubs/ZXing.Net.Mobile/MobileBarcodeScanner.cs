// Stands in for ZXing.Net.Mobile's scanner: no camera here, so Scan gives null; its options and bottom text are kept.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public partial class MobileBarcodeScanner
    {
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
            _scan.TrySetResult(null);
            return _scan.Task;
        }

        public void Cancel() => _scan?.TrySetResult(null);
    }

    public partial class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}
