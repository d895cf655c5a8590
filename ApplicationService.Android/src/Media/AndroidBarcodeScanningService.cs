/*
 * Scans a barcode by starting a private scanner activity from the application context and passing
 * its outcome back to the caller through a TaskCompletionSource held on the singleton.
 * ScanBarcodeAsync replaces the pending source, sends the requested format flags and prompt text
 * as intent extras, and returns the source's task. The activity runs the ZXing scanner when it
 * resumes, records either a result or an exception, and finishes itself. OnDestroy then completes
 * the task. The activity reads the source through the static instance, so GetInstance must have
 * been called before any scan.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;
using Common.Extension;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using ZXing;
using ZXing.Mobile;
using BarcodeFormat = ApplicationService.Contract.Media.BarcodeFormat;

namespace ApplicationService.Android.Media
{
    public class AndroidBarcodeScanningService : IBarcodeScanningService
    {
        private const string _intentExtraCodeTypeKey = "ExtraCodeType";
        private const string _intentExtraMessageKey = "ExtraMessageKey";

        private static AndroidBarcodeScanningService _instance;

        /// <summary>
        /// Replaced on every ScanBarcodeAsync call, so the activity only ever completes the task
        /// handed out by the most recent call.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;

        private readonly global::Android.App.Application _application;

        private AndroidBarcodeScanningService(global::Android.App.Application application)
        {
            application.AssertNotNull(nameof(application));
            _application = application;
        }

        /// <summary>
        /// Only the application passed on the first call is kept; arguments on later calls are
        /// ignored.
        /// </summary>
        public static AndroidBarcodeScanningService GetInstance(global::Android.App.Application application)
        {
            if (_instance == null)
            {
                _instance = new AndroidBarcodeScanningService(application);
            }

            return _instance;
        }

        public Task<string> ScanBarcodeAsync(BarcodeScanningConfiguration configuration)
        {
            _taskCompletionSource = new TaskCompletionSource<string>();

            var intent = new Intent();

            // The format flags travel as their int value; the activity casts the value back and
            // tests each flag.
            intent.PutExtra(_intentExtraCodeTypeKey, (int)configuration.BarcodeFormat);
            intent.PutExtra(_intentExtraMessageKey, configuration.Message);

            intent.SetClass(_application, typeof(QRCodeActivty));
            // NewTask is needed because the activity is started from the Application context
            // rather than from another activity.
            intent.SetFlags(ActivityFlags.NewTask);
            _application.StartActivity(intent);

            return _taskCompletionSource.Task;
        }

        [Activity(Label = "QRCodeScanActivity", Exported = false, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
        private class QRCodeActivty : AppCompatActivity
        {
            private MobileBarcodeScanner _scanner;
            /// <summary>
            /// Set only when Scan returns without throwing; OnDestroy completes the task only when
            /// this flag or _captureException is set.
            /// </summary>
            private bool _isResultSet;
            private ZXing.Result _result;
            private Exception _captureException;

            protected override async void OnResume()
            {
                base.OnResume();

                MobileBarcodeScanner.Initialize(Application);

                _scanner = new MobileBarcodeScanner();

                _scanner.AutoFocus();
                _scanner.BottomText = Intent.GetStringExtra(_intentExtraMessageKey);

                var possibleFormats = new List<ZXing.BarcodeFormat>();

                // When the extra is missing, both flags are assumed. For example, a value of
                // OneDimension alone skips the block below and adds only All_1D.
                var format = (BarcodeFormat)Intent.GetIntExtra(_intentExtraCodeTypeKey, (int)(BarcodeFormat.OneDimension | BarcodeFormat.TwoDimensions));

                // The TwoDimensions flag enables every two-dimensional format, not only QR.
                if (format.HasFlag(BarcodeFormat.TwoDimensions))
                {
                    possibleFormats.Add(ZXing.BarcodeFormat.QR_CODE);
                    possibleFormats.Add(ZXing.BarcodeFormat.DATA_MATRIX);
                    possibleFormats.Add(ZXing.BarcodeFormat.AZTEC);
                    possibleFormats.Add(ZXing.BarcodeFormat.PDF_417);
                }

                // The OneDimension flag maps to the one-dimensional formats.
                if (format.HasFlag(BarcodeFormat.OneDimension))
                {
                    possibleFormats.Add(ZXing.BarcodeFormat.All_1D);
                }

                var options = new MobileBarcodeScanningOptions
                {
                    PossibleFormats = possibleFormats
                };

                try
                {
                    // A null result is treated as a cancellation in OnDestroy, which is how a back
                    // press ends up reaching the caller.
                    _result = await _scanner.Scan(options);
                    _isResultSet = true;
                }
                catch (Exception e)
                {
                    _captureException = e;
                }

                // Finishing leads to OnDestroy, which is where the caller's task actually gets
                // completed.
                Finish();
            }

            /// <summary>
            /// Checks in priority order: a captured exception first, then a result (null becomes
            /// OperationCanceledException). If neither flag is set, the task is left as is.
            /// </summary>
            protected override void OnDestroy()
            {
                base.OnDestroy();

                var tcs = _instance._taskCompletionSource;

                if (_captureException != null)
                {
                    tcs.TrySetException(_captureException);
                }
                else if (_isResultSet)
                {
                    if (_result != null)
                    {
                        tcs.TrySetResult(_result?.Text);
                    }
                    else
                    {
                        tcs.TrySetException(new System.OperationCanceledException());
                    }
                }
            }

            /// <summary>
            /// Cancels the running scan instead of closing the activity directly; the awaited Scan
            /// then returns and OnResume calls Finish.
            /// </summary>
            public override void OnBackPressed()
            {
                _scanner.Cancel();
            }
        }
    }
}
