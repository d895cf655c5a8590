// Stands in for Android.Security.Keystore's key specs and key information (see Java.Security.KeyStore).
using System;

namespace Android.Security.Keystore
{
    public sealed partial class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        private KeyGenParameterSpec()
        {
        }

        public string KeystoreAlias { get; private set; }

        public KeyStorePurpose Purposes { get; private set; }

        public int KeySize { get; private set; }

        public sealed partial class Builder : Java.Lang.Object
        {
            private readonly KeyGenParameterSpec _spec = new KeyGenParameterSpec();

            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                _spec.KeystoreAlias = keystoreAlias;
                _spec.Purposes = purposes;
            }

            /// <summary>
            /// The digests are dropped, where Android's builder keeps them for the spec.
            /// </summary>
            public Builder SetDigests(params string[] digests) => this;

            public Builder SetKeySize(int keySize)
            {
                _spec.KeySize = keySize;
                return this;
            }

            /// <summary>
            /// Returns one shared spec, so later setters change specs already built, unlike
            /// Android.
            /// </summary>
            public KeyGenParameterSpec Build() => _spec;
        }
    }

    public partial class KeyInfo : Java.Lang.Object, Java.Security.Spec.IKeySpec
    {
        internal KeyInfo(bool insideSecureHardware)
        {
            IsInsideSecureHardware = insideSecureHardware;
        }

        public bool IsInsideSecureHardware { get; }
    }

    public static partial class KeyProperties
    {
        public const string DigestSha256 = "SHA-256";
        public const string KeyAlgorithmEc = "EC";
    }

    [Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2,
        Sign = 4,
        Verify = 8
    }
}
