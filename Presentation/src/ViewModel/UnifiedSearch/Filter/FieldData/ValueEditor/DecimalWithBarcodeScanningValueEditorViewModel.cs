/*
 * Decimal editor that can also fill Value from a scanned one-dimensional barcode.
 * ScanBarcodeCommand asks the scanning service for a code and parses it. On success it sets Value
 * on the main thread, which then signals a change through the inherited pipeline.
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
    public class DecimalWithBarcodeScanningValueEditorViewModel : DecimalValueEditorViewModel
    {
        private readonly IBarcodeScanningService _barcodeScanningService;
        private readonly ReactiveCommand<Unit, Unit> _scanBarcodeCommand;

        public DecimalWithBarcodeScanningValueEditorViewModel(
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
                // Parsed with the invariant culture and NumberStyles.Float: "12.5" parses, and
                // "1e3" parses to 1000, while "1,5" or "1,000" fail because thousands separators
                // are not allowed.
                if (!decimal.TryParse(
                    await _barcodeScanningService.ScanBarcodeAsync(new BarcodeScanningConfiguration.Builder
                    {
                        BarcodeFormat = BarcodeFormat.OneDimension
                    }.Build()), NumberStyles.Float, CultureInfo.InvariantCulture, out var code))
                {
                    // Unparseable scan: it is logged, and Value keeps its previous content.
                    Logger.Info("Incorrect code");
                    return;
                }
                
                // The assignment is routed through the main thread scheduler, since the code after
                // the await above may run on another thread.
                Observable.Return(code).ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Value);
            });
        }

        public ReactiveCommand<Unit, Unit> ScanBarcodeCommand => _scanBarcodeCommand;
    }
}
