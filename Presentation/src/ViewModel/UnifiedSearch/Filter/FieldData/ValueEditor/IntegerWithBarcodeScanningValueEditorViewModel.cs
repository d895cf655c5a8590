/*
 * Integer editor that can also take its Value from a scanned one-dimensional barcode. A code that
 * parses as a long is written to Value on the main thread; anything else is only logged.
 */
using System.Globalization;
using System;
using System.Reactive;
using System.Reactive.Linq;
using ApplicationService.Contract.Media;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class IntegerWithBarcodeScanningValueEditorViewModel : IntegerValueEditorViewModel
    {
        private readonly IBarcodeScanningService _barcodeScanningService;
        private ReactiveCommand<Unit, Unit> _scanBarcodeCommand;

        public IntegerWithBarcodeScanningValueEditorViewModel(
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IBarcodeScanningService barcodeScanningService)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _barcodeScanningService = barcodeScanningService;
            _scanBarcodeCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // NumberStyles.Integer with the invariant culture accepts surrounding whitespace
                // and a leading sign: " 0042 " gives 42 and "-7" gives -7. Values such as "12.0",
                // "1,000" or a number past long.MaxValue fail.
                if (!long.TryParse(
                    await _barcodeScanningService.ScanBarcodeAsync(new BarcodeScanningConfiguration.Builder
                    {
                        BarcodeFormat = BarcodeFormat.OneDimension
                    }.Build()), NumberStyles.Integer, CultureInfo.InvariantCulture, out var code))
                {
                    // Rejected scan: Value stays unchanged.
                    Logger.Info("Incorrect code");
                    return;
                }
                
                // Value is set via the main thread scheduler because the code after the await may
                // run on another thread; the new value then flows into the inherited change
                // pipeline.
                Observable.Return(code).ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Value);
            });
        }

        public ReactiveCommand<Unit, Unit> ScanBarcodeCommand => _scanBarcodeCommand;
    }
}
