/*
 * Holds the logger, activity manager and button-title providers shared by the Android input
 * services and exposes them to subclasses as protected properties.
 */
namespace ApplicationService.Android.DataInput;

using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.DataInput;

public abstract class BaseInputService
{
    private readonly ILogger _logger;
    private readonly ApplicationService.Android.Helper.IActivityManager _activityManager;

    private readonly Func<string> _clearButtonTitleProvider;
    private readonly Func<string> _setButtonTitleProvider;

    /// <summary>
    /// Logger and activity manager must be non-null. Missing title providers fall back to the
    /// localised Clear and Set strings.
    /// </summary>
    protected BaseInputService(ILogger logger, ApplicationService.Android.Helper.IActivityManager activityManager, Func<string>? clearButtonTitleProvider = null, Func<string>? setButtonTitleProvider = null)
    {
        _ = logger.AssertNotNull(nameof(logger));
        _ = activityManager.AssertNotNull(nameof(activityManager));
        
        _logger = logger;
        _activityManager = activityManager;
        // The fallback is a lambda, so the localised string is looked up each time the title is
        // requested rather than once here.
        _clearButtonTitleProvider = clearButtonTitleProvider ?? (() => ApplicationService.Resources.i18n.Strings.ButtonClearTitle);
        _setButtonTitleProvider = setButtonTitleProvider ?? (() => ApplicationService.Resources.i18n.Strings.ButtonSetTitle);
    }

    protected ILogger Logger => _logger;
    protected ApplicationService.Android.Helper.IActivityManager ActivityManager => _activityManager;
    protected Func<string> ClearButtonTitleProvider => _clearButtonTitleProvider;
    protected Func<string> SetButtonTitleProvider => _setButtonTitleProvider;
}
