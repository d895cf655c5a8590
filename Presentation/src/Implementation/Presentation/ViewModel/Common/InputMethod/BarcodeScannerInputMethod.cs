/*
 * Runs a barcode scan each time ScanBarcodeCommand executes, hands the returned text to the
 * extractor and pushes the extracted value through the base class Observer, so Data subscribers
 * receive it paired with this input method. Each run builds a fresh scanning configuration from
 * the format fixed at construction. A cancelled scan ends the run quietly, while other exceptions
 * leave the task and reach the command, which is passed to HandleException with the error tracker.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using ApplicationService.Contract.Media;
using Presentation.Contract.ErrorTracking;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Extension;
using ReactiveUI;
using Presentation.Resources.i18n;
using System.Windows.Input;
using Presentation.ViewModel.Common.InputMethod;

namespace Presentation.Implementation.Presentation.ViewModel.Common.InputMethod
{
    /// <summary>
    /// Turns a scanned barcode into data and publishes it on Data; empty scans and unextractable
    /// codes produce nothing.
    /// </summary>
    public class BarcodeScannerInputMethod<TData> : BaseInputMethod<TData>, IBarcodeScannerInputMethod
    {
        private readonly IErrorTracker _errorTracker;

        private readonly IBarcodeScanningService _barcodeScanningService;
        /// <summary>
        /// Read on every scan to build the configuration; it is BarcodeFormat.OneDimension unless
        /// the caller passes another format.
        /// </summary>
        private readonly BarcodeFormat _barcodeFormat;

        private readonly IDataExtractor<string, TData> _barcodeDataExtractor;

        public BarcodeScannerInputMethod(
            IErrorTracker errorTracker,
            IBarcodeScanningService barcodeScanningService,
            IDataExtractor<string, TData> barcodeDataExtractor,
            BarcodeFormat barcodeFormat = BarcodeFormat.OneDimension,
            IObservable<bool> canExecuteObservable = null,
            string inputName = null) : base(inputName ?? nameof(BarcodeScannerInputMethod<TData>))
        {
            // The dependencies are checked before anything is stored, so a missing one fails
            // construction rather than the first scan.
            errorTracker.AssertNotNull(nameof(errorTracker));
            barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));
            barcodeDataExtractor.AssertNotNull(nameof(barcodeDataExtractor));

            _errorTracker = errorTracker;

            _barcodeScanningService = barcodeScanningService;
            _barcodeFormat = barcodeFormat;
            _barcodeDataExtractor = barcodeDataExtractor;

            // Without a canExecuteObservable the command gets a single true value, so it starts
            // enabled and stays enabled.
            ScanBarcodeCommand = ReactiveCommand
                .CreateFromTask(
                    async () =>
                    {
                        // Only OperationCanceledException is caught here; it ends the run with no
                        // value, just like an empty result.
                        try
                        {
                            var result = await _barcodeScanningService.ScanBarcodeAsync(
                                new BarcodeScanningConfiguration.Builder
                                {
                                    BarcodeFormat = _barcodeFormat,
                                }.Build()
                            );

                            // An empty or null result is treated as a cancelled scan and emits
                            // nothing.
                            if (string.IsNullOrEmpty(result))
                            {
                                return;
                            }

                            // Codes the extractor rejects are dropped silently, not reported as
                            // errors.
                            if (!_barcodeDataExtractor.CanExtract(result))
                            {
                                return;
                            }

                            // Extract is reached only after CanExtract accepted the same string.
                            var data = _barcodeDataExtractor.Extract(result);

                            // When a CompositeInputMethodManager wraps this method, its delegate
                            // is told about this method before the value reaches the manager's
                            // subscribers.
                            Observer.OnNext(data);
                        }
                        catch (OperationCanceledException) { }
                    },
                    canExecuteObservable ?? Observable.Return(true))
                .HandleException(_errorTracker);
        }

        public ICommand ScanBarcodeCommand { get; }
    }
}
