/*
 * Picks the date or time dialog for a DateTimeInputConfiguration and returns the task that the
 * dialog completes with the user's input. Button title providers and the activity manager come
 * from BaseInputService, and only the date-based dialogs also get the storage service.
 */
namespace ApplicationService.Android.DataInput;

using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;
using View.Dialog;

public class AndroidDateTimeInputService : BaseInputService, IDateTimeInputService
{
    /// <summary>
    /// Kept as Lazy and handed on unresolved to the date dialog.
    /// </summary>
    private readonly Lazy<IStorageService<string, string>> _lazyStorageService;

    public AndroidDateTimeInputService(ILogger logger, IActivityManager activityManager, Lazy<IStorageService<string, string>> lazyStorageService, Func<string>? clearButtonTitleProvider = null, Func<string>? setButtonTitleProvider = null) : base(logger, activityManager, clearButtonTitleProvider, setButtonTitleProvider)
    {
        _ = lazyStorageService.AssertNotNull(nameof(lazyStorageService));
        _lazyStorageService = lazyStorageService;
    }

    public Task<DataInputResult<DateTime>> PickDateTimeAsync(DateTimeInputConfiguration configuration)
    {
        var taskCompletionSource = new TaskCompletionSource<DataInputResult<DateTime>>();

        // Date, DateTime and DateTimeWithoutYear share one dialog. Time uses a separate dialog
        // that gets no storage service.
        switch (configuration.InputMode)
        {
            case DateTimeInputMode.Date:
            case DateTimeInputMode.DateTime:
            case DateTimeInputMode.DateTimeWithoutYear:
                return new DateTimeInputDialogFragment(ActivityManager, configuration, ClearButtonTitleProvider, SetButtonTitleProvider,
                        _lazyStorageService)
                   .StartInput();
            case DateTimeInputMode.Time:
                return new TimeInputDialogFragment(ActivityManager, configuration, ClearButtonTitleProvider, SetButtonTitleProvider)
                    .StartInput();
            default:
                // Any other mode returns the task of a local source that nothing in this method
                // completes.
                return taskCompletionSource.Task;
        }
    }
}
