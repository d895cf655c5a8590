// Stands in for AndroidX.Biometric: the host has no biometric sensor, so BiometricManager answers
// BiometricErrorNoHardware and a prompt ends at once in OnAuthenticationError.
using Android.Content;

namespace AndroidX.Biometric
{
    public partial class BiometricManager : Java.Lang.Object
    {
        public const int BiometricSuccess = 0;
        public const int BiometricErrorNoHardware = 12;

        public static BiometricManager From(Context context) => new BiometricManager();

        /// <summary>
        /// This always answers BiometricErrorNoHardware (12), whatever the device, where AndroidX
        /// checks the device's sensors and enrolment.
        /// </summary>
        public int CanAuthenticate() => BiometricErrorNoHardware;
    }

    public partial class BiometricPrompt : Java.Lang.Object
    {
        public const int ErrorHwNotPresent = 12;

        private readonly AuthenticationCallback _callback;

        public BiometricPrompt(AndroidX.Fragment.App.FragmentActivity activity, Java.Util.Concurrent.IExecutor executor, AuthenticationCallback callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// The callback runs at once on the calling thread, and the executor and activity given to
        /// the constructor go unused, where AndroidX posts callbacks through the executor.
        /// </summary>
        public void Authenticate(PromptInfo info) =>
            _callback.OnAuthenticationError(ErrorHwNotPresent, new Java.Lang.String("This device has no biometric sensor."));

        public abstract partial class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString)
            {
            }

            public virtual void OnAuthenticationFailed()
            {
            }

            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }
        }

        public partial class AuthenticationResult : Java.Lang.Object
        {
        }

        public partial class PromptInfo : Java.Lang.Object
        {
            public string Title { get; private set; }

            public bool DeviceCredentialAllowed { get; private set; }

            public string NegativeButtonText { get; private set; }

            public partial class Builder : Java.Lang.Object
            {
                private readonly PromptInfo _info = new PromptInfo();

                public Builder SetTitle(string title)
                {
                    _info.Title = title;
                    return this;
                }

                public Builder SetDeviceCredentialAllowed(bool deviceCredentialAllowed)
                {
                    _info.DeviceCredentialAllowed = deviceCredentialAllowed;
                    return this;
                }

                public Builder SetNegativeButtonText(string negativeButtonText)
                {
                    _info.NegativeButtonText = negativeButtonText;
                    return this;
                }

                /// <summary>
                /// Build returns the one PromptInfo without checks, where AndroidX throws when the
                /// title is empty, or when the negative text is missing without device credentials.
                /// </summary>
                public PromptInfo Build() => _info;
            }
        }
    }
}
