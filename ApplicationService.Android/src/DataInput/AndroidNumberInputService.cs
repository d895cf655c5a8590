/*
 * Provides decimal and integer number entry on Android by creating a new dialog fragment for each
 * request and returning the task from its StartInput call. The constructor passes the logger,
 * activity manager and optional button-title providers to BaseInputService. It also keeps the
 * optional barcode scanning service, which it hands to every dialog it creates.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Common.Contract.Logger;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.Media;

namespace ApplicationService.Android.DataInput
{
    public class AndroidNumberInputService : BaseInputService, INumberInputService
    {
        private readonly IBarcodeScanningService _barcodeScanningService;

        public AndroidNumberInputService(
            ILogger logger,
            IActivityManager activityManager,
            Func<string>? clearButtonTitleProvider = null,
            Func<string>? setButtonTitleProvider = null,
            IBarcodeScanningService? barcodeScanningService = null)
            : base(logger, activityManager, clearButtonTitleProvider, setButtonTitleProvider)
        {
            // The scanning service is null when none is injected, and it is passed on as is to
            // both dialog kinds.
            _barcodeScanningService = barcodeScanningService;
        }

        public Task<DataInputResult<INumberInputResult<decimal>>> InputDecimalAsync(DecimalInputConfiguration configuration)
        {
            return new View.Dialog.DecimalInputDialogFragment(ActivityManager, configuration, ClearButtonTitleProvider, SetButtonTitleProvider, _barcodeScanningService).StartInput();
        }

        public Task<DataInputResult<INumberInputResult<int>>> InputIntegerAsync(IntegerInputConfiguration configuration)
        {
            return new View.Dialog.IntegerInputDialogFragment(ActivityManager, configuration, ClearButtonTitleProvider, SetButtonTitleProvider, _barcodeScanningService).StartInput();
        }
    }
}
