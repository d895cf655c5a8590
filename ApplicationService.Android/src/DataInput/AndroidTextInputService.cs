/*
 * Shows a text-input dialog over the current activity and returns its result task, optionally
 * passing a barcode scanning service through to the dialog.
 */
namespace ApplicationService.Android.DataInput;

using Common.Contract.Logger;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;
using View.Dialog;

public class AndroidTextInputService : BaseInputService, ITextInputService
{
    /// <summary>
    /// May be null; it is passed through to the dialog unchanged.
    /// </summary>
    private readonly IBarcodeScanningService? _barcodeScanningService;

    public AndroidTextInputService(ILogger logger, IActivityManager activityManager, Func<string>? clearButtonTitleProvider = null, Func<string>? setButtonTitleProvider = null, IBarcodeScanningService? barcodeScanningService = null) : base(logger, activityManager, clearButtonTitleProvider, setButtonTitleProvider)
    {
        _barcodeScanningService = barcodeScanningService;
    }

    public Task<DataInputResult<ITextInputResult?>> InputTextAsync(TextInputConfiguration configuration)
    {
        return new TextInputDialogFragment(ActivityManager, configuration, ClearButtonTitleProvider, SetButtonTitleProvider, _barcodeScanningService).StartInput();
    }
}
