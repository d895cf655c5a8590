/*
 * One shared BiometricPrompt callback that turns prompt events into the outcome of a
 * TaskCompletionSource. Each caller sets AuthenticationModes and a fresh TaskCompletionSource on
 * Instance before showing a prompt. Success then sets the result, an error faults the task with
 * AuthenticationFailedException, and a single failed attempt only raises the optional callback.
 */
namespace ApplicationService.Android.Authentication;

using global::AndroidX.Biometric;
using ApplicationService.Contract.Authentication;
using BiometricPrompt = global::AndroidX.Biometric.BiometricPrompt;

internal sealed class BiometricCallback: BiometricPrompt.AuthenticationCallback
{
    private static BiometricCallback? _instance;

    private TaskCompletionSource<BiometricPrompt.AuthenticationResult?>? _taskCompletionSource;
    private IEnumerable<AuthenticationMode>? _authenticationModes;

    private BiometricCallback()
    {
    }

    public static BiometricCallback Instance => _instance ??= new BiometricCallback();
    
    public TaskCompletionSource<BiometricPrompt.AuthenticationResult?>? TaskCompletionSource
    {
        get => _taskCompletionSource;
        // Faults the previous source with TaskCanceledException before replacing it.
        // TrySetException does nothing if that task already completed.
        set
        {
            _taskCompletionSource?.TrySetException(new TaskCanceledException());
            _taskCompletionSource = value;
        }
    }

    public IEnumerable<AuthenticationMode>? AuthenticationModes
    {
        get => _authenticationModes;
        set => _authenticationModes = value;
    }
    
    /// <summary>
    /// Invoked on each rejected attempt, while the prompt stays open for another try, so the task
    /// is left pending.
    /// </summary>
    public Action? OnAuthenticationFailedCallBack { get; set; }

    public override void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence? errString)
    {
        base.OnAuthenticationError(errorCode, errString);
        // The error code appears only in the inner exception's message. The modes let the caller
        // see what was attempted.
        _taskCompletionSource!.TrySetException(new AuthenticationFailedException(errString!.ToString()!, new Exception($"AuthenticationError [{errorCode}]"), _authenticationModes!));
    }

    public override void OnAuthenticationFailed()
    {
        base.OnAuthenticationFailed();
        OnAuthenticationFailedCallBack?.Invoke();
    }

    public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult? result)
    {
        base.OnAuthenticationSucceeded(result);
        _taskCompletionSource!.TrySetResult(result);
    }
}
