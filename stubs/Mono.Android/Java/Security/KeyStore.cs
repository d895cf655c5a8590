// Stands in for Java.Security's key store, key pairs and signatures over .NET's ECDsa. The "AndroidKeyStore"
// provider, the device's hardware-backed store on Android, keeps its EC keys as PKCS#8 files under the app's data
// folder (<data>/keystore/<alias>.p8), so a key outlives the process as it outlives the app on a device; a key
// made there reports itself inside secure hardware (KeyInfo), as the store it stands for does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Java.Security
{
    public partial interface IKey : Android.Runtime.IJavaObject
    {
        string Algorithm { get; }

        byte[] GetEncoded();
    }

    public partial interface IPrivateKey : IKey
    {
    }

    public partial interface IPublicKey : IKey
    {
    }

    internal sealed partial class ECKey : Java.Lang.Object, IPrivateKey, IPublicKey
    {
        public ECKey(ECDsa key, bool isPrivate)
        {
            Key = key;
            IsPrivate = isPrivate;
        }

        public ECDsa Key { get; }

        public bool IsPrivate { get; }

        public string Algorithm => "EC";

        /// <summary>
        /// Exports the private key as PKCS#8, unlike Android, where a private key from
        /// AndroidKeyStore gives null from GetEncoded.
        /// </summary>
        public byte[] GetEncoded() => IsPrivate ? Key.ExportPkcs8PrivateKey() : Key.ExportSubjectPublicKeyInfo();
    }

    public sealed partial class KeyPair : Java.Lang.Object
    {
        internal KeyPair(IPrivateKey privateKey, IPublicKey publicKey)
        {
            Private = privateKey;
            Public = publicKey;
        }

        public IPrivateKey Private { get; }

        public IPublicKey Public { get; }
    }

    public partial class KeyStore : Java.Lang.Object
    {
        private KeyStore()
        {
        }

        private static string Folder => Android.OS.Environment.Folder("keystore").Path;

        public static KeyStore GetInstance(string type) =>
            type == "AndroidKeyStore" ? new KeyStore() : throw new KeyStoreException($"{type} not found");

        /// <summary>
        /// Empty body: the store works without loading, unlike Java, where a KeyStore that was
        /// never loaded throws KeyStoreException.
        /// </summary>
        public void Load(LoadStoreParameter param)
        {
        }

        public bool ContainsAlias(string alias) => File.Exists(PathOf(alias));

        public IEntry GetEntry(string alias, IProtectionParameter protParam)
        {
            var key = Read(alias);
            return key == null ? null : new PrivateKeyEntry(new ECKey(key, true));
        }

        public Java.Security.Cert.Certificate GetCertificate(string alias)
        {
            var key = Read(alias);
            return key == null ? null : new Java.Security.Cert.Certificate(new ECKey(key, false));
        }

        public void DeleteEntry(string alias) => File.Delete(PathOf(alias));

        internal static void Store(string alias, ECDsa key)
        {
            File.WriteAllBytes(PathOf(alias), key.ExportPkcs8PrivateKey());
        }

        private static ECDsa Read(string alias)
        {
            if (!File.Exists(PathOf(alias)))
            {
                return null;
            }
            var key = ECDsa.Create();
            key.ImportPkcs8PrivateKey(File.ReadAllBytes(PathOf(alias)), out _);
            return key;
        }

        private static string PathOf(string alias) => System.IO.Path.Combine(Folder, alias + ".p8");

        public partial interface IEntry : Android.Runtime.IJavaObject
        {
        }

        public partial interface IProtectionParameter : Android.Runtime.IJavaObject
        {
        }

        public partial interface LoadStoreParameter : Android.Runtime.IJavaObject
        {
        }

        public sealed partial class PrivateKeyEntry : Java.Lang.Object, IEntry
        {
            internal PrivateKeyEntry(IPrivateKey privateKey)
            {
                PrivateKey = privateKey;
            }

            public IPrivateKey PrivateKey { get; }
        }
    }

    public partial class KeyStoreException : Java.Lang.Exception
    {
        public KeyStoreException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Makes EC key pairs on the P-256 curve; with a key-store spec the pair is kept in the key store under its
    /// alias.
    /// </summary>
    public partial class KeyPairGenerator : Java.Lang.Object
    {
        private Spec.IAlgorithmParameterSpec _spec;

        private KeyPairGenerator()
        {
        }

        public static KeyPairGenerator GetInstance(string algorithm, string provider) =>
            algorithm == "EC" ? new KeyPairGenerator() : throw new NoSuchAlgorithmException(algorithm);

        public void Initialize(Spec.IAlgorithmParameterSpec @params) => _spec = @params;

        /// <summary>
        /// The spec's size and curve are ignored, so every pair is P-256.
        /// </summary>
        public KeyPair GenerateKeyPair()
        {
            var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            if (_spec is Android.Security.Keystore.KeyGenParameterSpec keyStoreSpec)
            {
                KeyStore.Store(keyStoreSpec.KeystoreAlias, key);
            }
            return new KeyPair(new ECKey(key, true), new ECKey(key, false));
        }
    }

    public partial class KeyFactory : Java.Lang.Object
    {
        private KeyFactory()
        {
        }

        /// <summary>
        /// Algorithm and provider are ignored, unlike Java, which throws NoSuchAlgorithmException
        /// for an unknown algorithm.
        /// </summary>
        public static KeyFactory GetInstance(string algorithm, string provider) => new KeyFactory();

        /// <summary>
        /// The key-store information of a key (KeyInfo is the one spec there is here).
        /// </summary>
        public Java.Lang.Object GetKeySpec(IKey key, Java.Lang.Class keySpec) =>
            new Android.Security.Keystore.KeyInfo(insideSecureHardware: true);
    }

    /// <summary>
    /// SHA256withECDSA signatures, DER-encoded as Java writes them.
    /// </summary>
    public partial class Signature : Java.Lang.Object
    {
        private readonly MemoryStream _data = new MemoryStream();
        private ECDsa _key;

        private Signature()
        {
        }

        public static Signature GetInstance(string algorithm) =>
            algorithm == "SHA256withECDSA" ? new Signature() : throw new NoSuchAlgorithmException(algorithm);

        public void InitSign(IPrivateKey privateKey)
        {
            // A key not made here fails with InvalidCastException, where Java throws
            // InvalidKeyException.
            _key = ((ECKey)privateKey).Key;
            _data.SetLength(0);
        }

        public void Update(byte[] data) => _data.Write(data, 0, data.Length);

        /// <summary>
        /// Calling this before InitSign throws NullReferenceException, where Java throws
        /// SignatureException.
        /// </summary>
        public byte[] Sign()
        {
            var signature = _key.SignData(_data.ToArray(), HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);
            _data.SetLength(0);
            return signature;
        }
    }

    public partial class NoSuchAlgorithmException : Java.Lang.Exception
    {
        public NoSuchAlgorithmException(string message)
            : base(message)
        {
        }
    }
}

namespace Java.Security.Spec
{
    public partial interface IAlgorithmParameterSpec : Android.Runtime.IJavaObject
    {
    }

    public partial interface IKeySpec : Android.Runtime.IJavaObject
    {
    }
}

namespace Java.Security.Cert
{
    public partial class Certificate : Java.Lang.Object
    {
        internal Certificate(IPublicKey publicKey)
        {
            PublicKey = publicKey;
        }

        public IPublicKey PublicKey { get; }
    }
}
