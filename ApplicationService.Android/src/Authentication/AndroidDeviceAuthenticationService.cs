/*
 * Shows the system biometric or device-credential prompt and reports which of those two modes the
 * device can use right now. AuthenticateAsync first asks GetEnabledAuthenticationModesAsync for
 * the available modes and keeps only the requested ones. It then shows an AndroidX BiometricPrompt
 * over the current FragmentActivity. The prompt reports back through the shared BiometricCallback
 * singleton, which completes a TaskCompletionSource that AuthenticateAsync awaits, so success
 * returns normally and a prompt error throws AuthenticationFailedException.
 */
namespace ApplicationService.Android.Authentication;

using global::Android.App;
using global::Android.Content;
using global::Android.Runtime;
using global::AndroidX.Biometric;
using global::AndroidX.Core.Content;
using global::AndroidX.Fragment.App;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.Authentication;
using Java.Util.Concurrent;
using Xamarin.Essentials;
using BiometricPrompt = global::AndroidX.Biometric.BiometricPrompt;
using BiometricManager = global::AndroidX.Biometric.BiometricManager;
using Strings = ApplicationService.Resources.i18n.Strings;

public class AndroidDeviceAuthenticationService: IDeviceAuthenticationService
{
    private readonly ILogger _logger;
    private readonly Func<Context> _contextProvider;
    private readonly IActivityManager _activityManager;
    
    private BiometricPrompt? _biometricPrompt;

    public AndroidDeviceAuthenticationService(ILogger logger, Func<Context> contextProvider, IActivityManager activityManager)
    {
        _ = logger.AssertNotNull(nameof(logger));
        _ = contextProvider.AssertNotNull(nameof(contextProvider));
        _ = activityManager.AssertNotNull(nameof(activityManager));
        
        _logger = logger;
        _contextProvider = contextProvider;
        _activityManager = activityManager;
    }

    /// <summary>
    /// Completes when the user authenticates and throws when the prompt reports an error. The
    /// AuthenticationResult itself is discarded.
    /// </summary>
    public async Task AuthenticateAsync(AuthenticationConfiguration authenticationConfiguration)
    {
        var context = _contextProvider.Invoke();
        var biometricManager = BiometricManager.From(context);
        var supportedModes = await GetEnabledAuthenticationModesAsync();

        // Only requested modes the device supports survive. For example, a request for {Biometric,
        // Passcode} on a device with only a screen lock set gives {Passcode}.
        var authenticationModes = authenticationConfiguration.AuthenticationModes.Intersect(supportedModes);
        // Logged on every call, before any mode check, because enabling the device credential also
        // leaves biometrics enabled in the prompt.
        _logger.Warn($"This implementation of {nameof(IDeviceAuthenticationService)} does not allow to choose only the 'passcode' authentication mode. Other biometric authentication modes will be activated as well");

        if (authenticationModes.Contains(AuthenticationMode.Biometric)
            || authenticationModes.Contains(AuthenticationMode.Passcode))
        {
            // The cast throws InvalidCastException if the current activity is not a
            // FragmentActivity, since BiometricPrompt needs one to host its fragment.
            var fragmentActivity = (FragmentActivity)_activityManager.CurrentActivity!;
            var executor = ContextCompat.GetMainExecutor(fragmentActivity)!;

            var taskCompletionSource = new TaskCompletionSource<BiometricPrompt.AuthenticationResult?>();
            // The callback is shared across prompts. Assigning a new TaskCompletionSource cancels
            // any still-pending earlier one.
            var biometricCallback = BiometricCallback.Instance;
            biometricCallback.AuthenticationModes = authenticationModes;
            biometricCallback.TaskCompletionSource = taskCompletionSource;

            using var biometricPrompt = new BiometricPrompt(fragmentActivity, executor, biometricCallback);
            
            var deviceCredentialAllowed = authenticationModes.Contains(AuthenticationMode.Passcode);
            var promptInfoBuilder = new BiometricPrompt.PromptInfo.Builder()
                .SetTitle(authenticationConfiguration.Message)
                .SetDeviceCredentialAllowed(deviceCredentialAllowed);
            // AndroidX Biometric needs a negative button when the device credential is not allowed
            // and rejects one when it is, so the text is set only in the biometric-only case.
            if (!deviceCredentialAllowed)
            {
                promptInfoBuilder.SetNegativeButtonText(Strings.ButtonCancelTitle);
            }

            using var promptInfo = promptInfoBuilder.Build();

            biometricPrompt.Authenticate(promptInfo);

            // Throws AuthenticationFailedException when the callback reports an error, or
            // TaskCanceledException if another prompt replaces this source.
            await taskCompletionSource.Task;
        }
        else
        {
            // Reached when the intersection is empty, for example when only Biometric is requested
            // and no biometric is enrolled.
            throw new AuthenticationFailedException("None of the authenticated methods requested are available on that device", new Exception(), supportedModes);
        }
    }

    /// <summary>
    /// Runs synchronously and returns an already-completed task. Biometric is listed first when
    /// CanAuthenticate returns success, and Passcode when the keyguard reports the device as secure
    /// (a PIN, pattern or password is set).
    /// </summary>
    public Task<IEnumerable<AuthenticationMode>> GetEnabledAuthenticationModesAsync()
    {
        var context = _contextProvider.Invoke();
        var biometricManager = BiometricManager.From(context);
        var supportedModes = new List<AuthenticationMode>();
        
        if (biometricManager.CanAuthenticate() == BiometricManager.BiometricSuccess)
        {
            supportedModes.Add(AuthenticationMode.Biometric);
        }
        
        var systemService = context.GetSystemService(Context.KeyguardService);
        if (systemService is KeyguardManager keyguardManager && keyguardManager.IsDeviceSecure)
        {
            supportedModes.Add(AuthenticationMode.Passcode);
        }

        return Task.FromResult<IEnumerable<AuthenticationMode>>(supportedModes);
    }
}
