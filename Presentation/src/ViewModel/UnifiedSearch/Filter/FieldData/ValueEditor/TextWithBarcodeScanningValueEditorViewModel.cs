/*
 * Extends the text editor with a command that scans a one-dimensional barcode. When the scan
 * returns text, that text is written into Value, and the inherited subscription reports the new
 * Value as a change.
 */
using System.Reactive.Linq;
using ApplicationService.Contract.Media;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class TextWithBarcodeScanningValueEditorViewModel : TextValueEditorViewModel
    {
        private readonly IBarcodeScanningService _barcodeScanningService;
        private ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _scanBarcodeCommand;
        
        public TextWithBarcodeScanningValueEditorViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IBarcodeScanningService barcodeScanningService) 
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _barcodeScanningService = barcodeScanningService;

            _scanBarcodeCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var barcode = await _barcodeScanningService.ScanBarcodeAsync(new BarcodeScanningConfiguration.Builder
                {
                    BarcodeFormat = BarcodeFormat.OneDimension
                }.Build());

                // A null or empty scan result is only logged, and Value keeps its previous text.
                if (string.IsNullOrEmpty(barcode))
                {
                    Logger.Info("Incorrect code");
                    return;
                }

                // Observing on the main thread scheduler performs the assignment to Value there,
                // whatever thread the scan finished on. The new text then replaces any typed text
                // and reaches ValueChangedObserver through the inherited subscription.
                Observable.Return(barcode).ObserveOn(SchedulerProvider.MainThreadScheduler).BindTo(this, t => t.Value);
            });
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ScanBarcodeCommand => _scanBarcodeCommand;
    }
}
