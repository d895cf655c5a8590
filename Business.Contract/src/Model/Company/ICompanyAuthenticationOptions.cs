/*
 * Company switches for push, TOTP and email one-time-password authentication, biometric checks and
 * reauthentication.
 */
namespace Business.Contract.Model.Company
{
    public interface ICompanyAuthenticationOptions
    {
        bool PushAuthenticationEnabled { get; }
        bool TotpEnabled { get; }
        bool OtpEmailEnabled { get; }
        bool BiometricCheckEnabled { get; }
        bool ReauthenticationEnabled { get; }
    }
}
