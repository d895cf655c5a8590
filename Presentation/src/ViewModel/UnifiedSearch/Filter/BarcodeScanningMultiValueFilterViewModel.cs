/*
 * Keeps a list of scanned barcode strings as the values of a search filter. The scan command asks
 * the scanning service for a code in any format and appends it unless it is empty or already
 * listed; the delete command removes a given code. The list is exposed read-only, and while the
 * view model is activated every change to it is forwarded to ValueChangedObserver. ResetFilter
 * empties the list and signals, and InitValues replaces its contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Media;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using Presentation.Extension;
using ReactiveUI;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
	public class BarcodeScanningMultiValueFilterViewModel : FilterViewModel
	{
		private readonly IBarcodeScanningService _barcodeScanningService;
		/// <summary>
		/// Backing list for Values. Only this class changes it, through the commands, ResetFilter
		/// and InitValues.
		/// </summary>
		private readonly ObservableCollection<string> _values;
		private readonly ReadOnlyObservableCollection<string> _readOnlyValues;
		private readonly ReactiveCommand<Unit, Unit> _scanBarcodeCommand;
		private readonly ReactiveCommand<string, Unit> _deleteBarcodeCommand;

		public BarcodeScanningMultiValueFilterViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            string name,
            IFontBasedIcon icon,
            IBarcodeScanningService barcodeScanningService) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
            barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));
            
            _barcodeScanningService = barcodeScanningService;
			_values = new ObservableCollection<string>();
			// Read-only wrapper over _values, so views can observe the list but not edit it.
			_readOnlyValues = new ReadOnlyObservableCollection<string>(_values);
            // HandleException(this) is applied to both commands, so a failing scan or delete goes
            // through this view model's exception handling.
            _scanBarcodeCommand = ReactiveCommand.CreateFromTask(
                async () => 
                {
                    try
                    {
                        EventTracker.UserEvent("Scanning barcode");
                        var result = await _barcodeScanningService.ScanBarcodeAsync(new BarcodeScanningConfiguration.Builder{
                            BarcodeFormat = BarcodeFormat.All
                        }.Build());
                        var code = result;
                        // An empty result adds nothing, and so does a code already in the list:
                        // scanning "123" when "123" is present returns here.
                        if (string.IsNullOrEmpty(code) || _values.Contains(code)) return;
                        // The add is handed to SchedulerProvider.ExecuteOnMainThreadImmediatly,
                        // not done directly after the await.
                        SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>_values.Add(code));
                    }
                    catch (OperationCanceledException) {}
				}).HandleException(this);
            // Removing a code that is not in the list changes nothing.
            _deleteBarcodeCommand = ReactiveCommand.Create<string>(code => {
                EventTracker.UserEvent($"Deleting Barcode: {code}");
                _values.Remove(code);
            }).HandleException(this);
        }

		public ReadOnlyObservableCollection<string> Values => _readOnlyValues;

		public ReactiveCommand<Unit, Unit> ScanBarcodeCommand => _scanBarcodeCommand;

		public ReactiveCommand<string, Unit> DeleteBarcodeCommand => _deleteBarcodeCommand;

		public override void ResetFilter()
        {
            _values.Clear();
            // The explicit signal fires even when the view model is not activated, where the
            // collection subscription does not exist.
            ValueChangedObserver.OnNext(Unit.Default);
        }

		protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // Each collection change (add, remove, clear, range add) becomes one Unit on
            // ValueChangedObserver, for as long as the view model stays activated.
            Values.ObserveCollectionChanges().Select(_ => Unit.Default).Subscribe(ValueChangedObserver).DisposeWith(disposables);
        }

		/// <summary>
		/// A null argument leaves the current values alone. A non-null one replaces them without
		/// the duplicate check used when scanning.
		/// </summary>
		internal void InitValues(IEnumerable<string> values)
		{
			if (values == null) { return; }
			_values.Clear();
			_values.AddRange(values);
        }
    }
}
