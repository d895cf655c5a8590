/*
 * Keeps one EC signing key pair in the Android keystore and exposes its public key as PEM and its
 * private key for signing. Both public methods run on the thread pool and go through
 * GetOrGenerateKeyPair. That method loads the key under a fixed alias or creates it on first use,
 * then checks through KeyInfo that the private key lives in secure hardware, throwing if it does
 * not.
 */
namespace ApplicationService.Android.Authentication;

using global::Android.Security.Keystore;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Authentication;

public class AndroidHardwareBasedDeviceSignatureService: IHardwareBasedDeviceSignatureService
{
    private const string _keyProviderName = "AndroidKeyStore";
    private const string _keyName = "HardwareBasedSignatureServiceKey";
    private const string _signatureAlgorithm = "SHA256withECDSA";

    private readonly ILogger _logger;
    /// <summary>
    /// Loaded once in the constructor and reused by every key lookup and generation.
    /// </summary>
    private Java.Security.KeyStore _keyStore;

    public AndroidHardwareBasedDeviceSignatureService(ILogger logger)
    {
        _ = logger.AssertNotNull(nameof(logger));

        _logger = logger;
        _keyStore = Java.Security.KeyStore.GetInstance(_keyProviderName)!;
        // The Android keystore takes no input stream, so loading with null just opens it.
        _keyStore.Load(null);
    }

    public Task<string> GetPemFormatPublicKeyAsync()
    {
        return Task.Run(() =>
        {
            // GetEncoded gives the X.509 SubjectPublicKeyInfo bytes, which the PEM PUBLIC KEY
            // block wraps as Base64.
            var publicKeyString = Convert.ToBase64String(GetOrGenerateKeyPair().publicKey!.GetEncoded()!);
            // Lines are cut at 64 characters as PEM requires. For example, a 124-character Base64
            // string becomes two lines of 64 and 60.
            return "-----BEGIN PUBLIC KEY-----\n"
                + string.Join('\n', publicKeyString.SplitIntoChunks(64))
                + "\n-----END PUBLIC KEY-----";
        });
    }

    public Task<byte[]?> SignAsync(byte[] data)
    {
        return Task.Run(() =>
        {
            // A new Signature object per call, so concurrent calls share no signing state. Java
            // returns ECDSA signatures DER-encoded.
            var signatureCalculator = Java.Security.Signature.GetInstance(_signatureAlgorithm)!;
            signatureCalculator.InitSign(GetOrGenerateKeyPair().privateKey);
            signatureCalculator.Update(data);
            return signatureCalculator.Sign();
        });
    }

    /// <summary>
    /// The hardware check runs on every call, for both existing and new keys.
    /// </summary>
    private (Java.Security.IPrivateKey? privateKey, Java.Security.IPublicKey? publicKey) GetOrGenerateKeyPair()
    {
        var isKeyBackedByTrustedHardware = false;
        var keyName = _keyName;
        
        Java.Security.IPrivateKey? privateKey;
        Java.Security.IPublicKey? publicKey;
        
        if (_keyStore.ContainsAlias(keyName))
        {
            privateKey = (_keyStore.GetEntry(keyName, null) as Java.Security.KeyStore.PrivateKeyEntry)!.PrivateKey;
            // The Android keystore keeps the public key inside a self-signed certificate stored
            // under the same alias.
            publicKey = _keyStore.GetCertificate(keyName)!.PublicKey;
        }
        else
        {
            // A 256-bit EC key usable only for signing with SHA-256, generated inside the Android
            // keystore so the private key cannot be exported.
            var parameterSpec = new KeyGenParameterSpec.Builder(
                keyName,
                KeyStorePurpose.Sign)
                .SetDigests(KeyProperties.DigestSha256)
                .SetKeySize(256)
                .Build();
            
            var generator = Java.Security.KeyPairGenerator.GetInstance(KeyProperties.KeyAlgorithmEc, _keyProviderName)!;
            generator.Initialize(parameterSpec);

            var keyPair = generator.GenerateKeyPair()!;
            privateKey = keyPair.Private;
            publicKey = keyPair.Public;
        }
        
        // Since Android P, we can check whether the hardware backing storage was used to store our private key. Android P+ can be inside
        // the Secure Element on the device (Titan M), outside the SoC and inside a TEE that shares resources with the main CPU (like TrustZone).
        var keyInfo =
            (Java.Security.KeyFactory.GetInstance(privateKey!.Algorithm, _keyProviderName)!.GetKeySpec(privateKey, Java.Lang.Class.FromType(typeof(KeyInfo)))! as KeyInfo)!;
        // isKeyBackedByTrustedHardware is always false here, so the outcome rests on
        // IsInsideSecureHardware alone. A key that fails the check stays in the store and fails
        // again on each later call.
        if (!isKeyBackedByTrustedHardware && !keyInfo.IsInsideSecureHardware)
        {
            throw new Exception("The key is not managed by secure hardware.");
        }

        return (privateKey, publicKey);
    }
}
