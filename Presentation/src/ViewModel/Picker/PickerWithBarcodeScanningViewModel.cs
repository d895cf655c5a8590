/*
 * Extends PickerViewModel with a scan command that asks the barcode scanning service for a code in
 * the configured format. The scanned string goes to an optional observer from the options. The
 * options struct carries both the ordinary picker settings, which ToPickerOptions converts and
 * hands to the base, and the scanner-only observer and format, which are kept here. A cancelled
 * scan ends quietly, and any other failure surfaces through the command's ThrownExceptions and is
 * logged. The static companion holds the options struct, whose From defaults to two-dimensional
 * barcodes and the same flag defaults as the other picker options.
 */
using System.Threading.Tasks;
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using ReactiveUI;

namespace Presentation.ViewModel.Picker
{
    public class
        PickerWithBarcodeScanningViewModel<TValue> : PickerViewModel<TValue>
        where TValue : IOptionViewModel
    {
        private readonly IBarcodeScanningService _barcodeScanningService;
        private readonly PickerWithBarcodeScanningViewModel.PickerWithBarcodeScanningOptions _options;
        private readonly IObserver<string> _barcodeScanningObserver;

        private readonly ReactiveCommand<Unit, Unit> _scanBarcodeCommand;

        /// <summary>
        /// Defaults are resolved twice, once for the base call and again in the body, because the
        /// base constructor runs before the body; both yield equal values.
        /// </summary>
        public PickerWithBarcodeScanningViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            IBarcodeScanningService barcodeScanningService, ReadOnlyObservableCollection<TValue> options,
            PickerWithBarcodeScanningViewModel.PickerWithBarcodeScanningOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, constantProvider, navigationService, options,
                (pickerOptions ?? PickerWithBarcodeScanningViewModel.PickerWithBarcodeScanningOptions.Default()).ToPickerOptions())
        {
            _barcodeScanningService = barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));
            _options = pickerOptions ?? PickerWithBarcodeScanningViewModel.PickerWithBarcodeScanningOptions.Default();
            // Null when the options gave no observer; the null-conditional call after a scan then
            // discards the result.
            _barcodeScanningObserver = _options.BarcodeScanningObserver;

            _scanBarcodeCommand = ReactiveCommand.CreateFromTask(OnScanBarcodeExecAsync);
            // Handling ThrownExceptions here keeps a failed scan from reaching ReactiveUI's
            // default exception handler; the subscription is disposed along with the view model.
            _scanBarcodeCommand.ThrownExceptions.Subscribe(OnScanBarcodeError).DisposeWith(Disposables);
        }

        public ReactiveCommand<Unit, Unit> ScanCodeCommand
            => _scanBarcodeCommand;

        /// <summary>
        /// Writes one string into FilterText on the main-thread scheduler; the single-value
        /// observable completes right after, ending the binding.
        /// </summary>
        private void OnScanBarcodeResult(string result)
        {
            Observable
                .Return(result)
                .BindTo(
                    this,
                    t => t.FilterText,
                    SchedulerProvider.MainThreadScheduler);
        }

        private async Task OnScanBarcodeExecAsync()
        {
            Logger.Debug($"Scan barcode exec...");

            try
            {
                // A fresh configuration is built on every scan from the format chosen in the
                // options.
                var scanBarcodeResult = await _barcodeScanningService.ScanBarcodeAsync(
                    new BarcodeScanningConfiguration.Builder
                    {
                        BarcodeFormat = _options.BarcodeFormat
                    }.Build()
                );

                // The scanned string goes only to the observer, not into FilterText. An
                // OperationCanceledException from a cancelled scan is caught below, so nothing is
                // emitted and the error handler is not called.
                _barcodeScanningObserver?
                    .OnNext(scanBarcodeResult);
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Receives every exception from the scan command except a cancellation, which the command
        /// body already catches.
        /// </summary>
        private void OnScanBarcodeError(Exception ex)
        {
            Logger.Error(ex);
        }
    }

    public static class PickerWithBarcodeScanningViewModel
    {
        public readonly struct PickerWithBarcodeScanningOptions : IPickerOptions
        {
            private PickerWithBarcodeScanningOptions(
                string title,
                IObserver<string> filteringObserver,
                IObservable<Unit> dismissObservable,
                IObserver<string> barcodeScanningObserver,
                bool allowClearAction,
                bool setWhenValueSelected,
                bool clearFilteringWhenDismiss,
                BarcodeFormat barcodeFormat)
            {
                Title = title;
                FilteringObserver = filteringObserver;
                DismissObservable = dismissObservable;
                BarcodeScanningObserver = barcodeScanningObserver;
                AllowClearAction = allowClearAction;
                SetWhenValueSelected = setWhenValueSelected;
                ClearFilteringWhenDismiss = clearFilteringWhenDismiss;
                BarcodeFormat = barcodeFormat;
            }

            public string Title { get; }

            public IObserver<string> FilteringObserver { get; }

            public IObservable<Unit> DismissObservable { get; }

            public IObserver<string> BarcodeScanningObserver { get; }

            public bool AllowClearAction { get; }

            public bool SetWhenValueSelected { get; }

            public bool ClearFilteringWhenDismiss { get; }

            public BarcodeFormat BarcodeFormat { get; }

            /// <summary>
            /// Copies only the settings shared with PickerViewModel; BarcodeScanningObserver and
            /// BarcodeFormat stay in this struct.
            /// </summary>
            public PickerViewModel.PickerOptions ToPickerOptions()
                => PickerViewModel.PickerOptions.From(
                    Title,
                    FilteringObserver,
                    DismissObservable,
                    AllowClearAction,
                    SetWhenValueSelected,
                    ClearFilteringWhenDismiss
                );

            public static PickerWithBarcodeScanningOptions Default()
                => From();

            /// <summary>
            /// Apart from the scanner fields, the defaults match GroupedPickerOptions.From: clear
            /// action off, set on select on, clear filtering on dismiss on.
            /// </summary>
            public static PickerWithBarcodeScanningOptions From(
                string title = null,
                IObserver<string> filteringObserver = null,
                IObservable<Unit> dismissObservable = null,
                IObserver<string> barcodeScanningObserver = null,
                bool allowClearAction = false,
                bool setWhenValueSelected = true,
                bool clearFilteringWhenDismiss = true,
                BarcodeFormat barcodeFormat = BarcodeFormat.TwoDimensions)

                => new PickerWithBarcodeScanningOptions(
                    title,
                    filteringObserver,
                    dismissObservable,
                    barcodeScanningObserver,
                    allowClearAction,
                    setWhenValueSelected,
                    clearFilteringWhenDismiss,
                    barcodeFormat
                );
        }
    }
}
