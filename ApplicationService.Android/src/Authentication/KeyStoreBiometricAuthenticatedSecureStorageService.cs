/*
 * Stores string values encrypted with an AES key held in the Android keystore that requires
 * biometric authentication before each use. Save, restore and remove each call
 * GetCryptoObjectAsync, which prepares a cipher and shows a biometric prompt. The cipher is only
 * returned once the shared BiometricCallback reports success. Ciphertext goes to the wrapped
 * IStorageService under prefixed keys as "Base64 IV,Base64 ciphertext".
 */
namespace ApplicationService.Android.Authentication;

using global::Android.Content;
using global::Android.Security.Keystore;
using global::AndroidX.Biometric;
using global::AndroidX.Core.Content;
using global::AndroidX.Fragment.App;
using Java.Security;
using Java.Security.Spec;
using Javax.Crypto;
using Common.Contract.Storage;
using Common.Extension;
using Javax.Crypto.Spec;
using ApplicationService;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.Authentication;
using BiometricPrompt = global::AndroidX.Biometric.BiometricPrompt;
using Strings = ApplicationService.Resources.i18n.Strings;

public class KeyStoreBiometricAuthenticatedSecureStorageService: IAuthenticatedSecureStorageService<string, string>
{
    private const string _keyStoreType = "AndroidKeyStore";
    /// <summary>
    /// Marks entries belonging to this service inside the shared storage, which RemoveStorageAsync
    /// relies on to find them.
    /// </summary>
    private const string _keyPrefix = "KeyStoreAuthenticated_";

    /// <summary>
    /// Opening the keystore also creates the AES key if it is missing, so the first cipher
    /// initialisation always finds a key.
    /// </summary>
    private readonly Lazy<KeyStore> _keyStore;
    private readonly Lazy<KeyGenerator> _keyGenerator;
    private readonly Func<Context> _contextProvider;
    private readonly IStorageService<string, string> _storageService;
    private readonly IActivityManager _activityManager;
    private readonly string _keyStoreAlias;

    public KeyStoreBiometricAuthenticatedSecureStorageService(Func<Context> contextProvider, IStorageService<string, string> storageService, IActivityManager activityManager, string keyStoreAlias = "PrileNiaKeyStoreAuthenticatedSecureStorageKey")
    {
        _ = contextProvider.AssertNotNull(nameof(contextProvider));
        _ = storageService.AssertNotNull(nameof(storageService));
        _ = activityManager.AssertNotNull(nameof(activityManager));
        _ = keyStoreAlias.AssertNotNull(nameof(keyStoreAlias));
        
        _contextProvider = contextProvider;
        _storageService = storageService;
        _activityManager = activityManager;
        _keyStoreAlias = keyStoreAlias;
        
        _keyStore = new Lazy<KeyStore>(() =>
        {
            var keyStore = KeyStore.GetInstance(_keyStoreType)!;
            keyStore.Load(null);
            CreateEncryptionKey(keyStore, keyStoreAlias);
            return keyStore;
        });

        _keyGenerator = new Lazy<KeyGenerator>(() => KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, _keyStoreType)!);
    }
    
    public Task<IEnumerable<string>> GetKeys()
    {
        // Always throws; there is no listing of stored keys.
        throw new NotSupportedException();
    }

    public Task<bool> ContainsAsync(string key)
    {
        // Checks only the underlying storage, without any prompt.
        return _storageService.ContainsAsync(GetStorageKey(key));
    }

    public async Task<bool> RemoveAsync(string key)
    {
        // The returned cipher is not used; the prompt only gates removal, and a cancelled or
        // failed prompt throws before anything is removed.
        await GetCryptoObjectAsync(CipherMode.EncryptMode);
        return await _storageService.RemoveAsync(GetStorageKey(key));
    }

    public async Task RemoveStorageAsync()
    {
        // Deletes every prefixed entry concurrently and without a prompt. The keystore key itself
        // is left in place.
        await Task.WhenAll((await _storageService.GetKeys()).Where(k => k.StartsWith(_keyPrefix)).Select(key => _storageService.RemoveAsync(key)));
    }

    public async Task<string?> RestoreAsync(string key)
    {
        var value = await _storageService.RestoreAsync(GetStorageKey(key));
        // For example, "AAAA,BBBB" splits into the IV "AAAA" and the ciphertext "BBBB". Any other
        // part count is rejected.
        var parts = value.Split(",", StringSplitOptions.None);

        if (parts.Length != 2)
        {
            throw new Exception("Invalid encrypted value");
        }
            
        var iv = Convert.FromBase64String(parts[0]);
        // CBC decryption needs the IV stored at encryption time, so it is passed into cipher
        // initialisation.
        var crypto = await GetCryptoObjectAsync(CipherMode.DecryptMode, iv);
        return DecryptValue(crypto!, parts[1]);
    }

    public async Task<bool> SaveAsync(string key, string value)
    {
        var crypto = await GetCryptoObjectAsync(CipherMode.EncryptMode);
        var v = EncryptValue(crypto!, value);
        return await _storageService.SaveAsync(GetStorageKey(key), v);
    }
    
    private void CreateEncryptionKey(KeyStore keyStore, string keyName)
    {
        // An existing alias is reused, so stored values stay decryptable across runs.
        if (keyStore.ContainsAlias(keyName))
        {
            return;
        }
        
        var keyGenerator = _keyGenerator.Value;

        var purpose = KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt;
        
        var builder = new KeyGenParameterSpec.Builder(keyName, purpose)
            .SetBlockModes("CBC")
            .SetEncryptionPaddings(KeyProperties.EncryptionPaddingPkcs7)
            .SetUserAuthenticationRequired(true)
            .SetInvalidatedByBiometricEnrollment(false);
                
        keyGenerator.Init(builder.Build());
        keyGenerator.GenerateKey();
    }

    private bool InitCipher(Cipher cipher, CipherMode cipherMode, string keyName, byte[]? iv = null)
    {
        try
        {
            var keyStore = _keyStore.Value!;

            // In encrypt mode any IV is ignored and the keystore picks a random one, which
            // EncryptValue later reads back from the cipher.
            if (iv == null || cipherMode == CipherMode.EncryptMode)
            {
                cipher.Init(cipherMode, keyStore.GetKey(keyName, null));
            }
            else
            {
                cipher.Init(cipherMode, keyStore.GetKey(keyName, null), new IvParameterSpec(iv));
            }
            
            return true;
        }
        catch (KeyPermanentlyInvalidatedException)
        {
            // A permanently invalidated key gives false, which GetCryptoObjectAsync turns into a
            // "cannot be initialized" exception. Every other failure is wrapped and rethrown.
            return false;
        }
        catch (Exception ex)
        {
            throw new Exception("Failed to init Cipher", ex);
        }
    }

    private Cipher CreateCipher()
    {
        // For example, this builds the transformation "AES/CBC/PKCS7Padding", matching the block
        // mode and padding the key was generated with.
        return Cipher.GetInstance($"{KeyProperties.KeyAlgorithmAes}/{KeyProperties.BlockModeCbc}/{KeyProperties.EncryptionPaddingPkcs7}")!;
    }

    /// <summary>
    /// Throws when biometrics cannot be used. The device credential is not allowed, because the key
    /// needs biometric authorisation.
    /// </summary>
    private async Task<BiometricPrompt.CryptoObject?> GetCryptoObjectAsync(CipherMode cipherMode, byte[]? iv = null)
    {
        var context = _contextProvider.Invoke();
        var biometricManager = BiometricManager.From(context);
        
        if (biometricManager.CanAuthenticate() != BiometricManager.BiometricSuccess)
        {
            throw new Exception($"Biometrics is not enabled/available on this device ");
        }

        var fragmentActivity = (FragmentActivity)_activityManager.CurrentActivity!;
        var executor = ContextCompat.GetMainExecutor(fragmentActivity)!;

        var taskCompletionSource = new TaskCompletionSource<BiometricPrompt.AuthenticationResult?>();
        var biometricCallback = BiometricCallback.Instance;
        // These modes are only carried into AuthenticationFailedException if the prompt reports an
        // error.
        biometricCallback.AuthenticationModes = new[] { AuthenticationMode.Default, AuthenticationMode.Passcode };
        biometricCallback.TaskCompletionSource = taskCompletionSource;

        using var biometricPrompt = new BiometricPrompt(fragmentActivity, executor, biometricCallback);

        using var promptInfo = new BiometricPrompt.PromptInfo.Builder()
            .SetTitle(Strings.AuthenticatedSecureStorageServiceMessageTitle)
            .SetDeviceCredentialAllowed(false)
            .SetNegativeButtonText(Strings.ButtonCancelTitle)
            .Build();
        
        var cipher = CreateCipher();

        // The cipher must be initialised before Authenticate so the prompt can unlock exactly this
        // cipher for a single use.
        if (!InitCipher(cipher, cipherMode, _keyStoreAlias, iv))
        {
            throw new Exception("Cipher cannot be initialized");
        }

        biometricPrompt.Authenticate(promptInfo, new BiometricPrompt.CryptoObject(cipher));
        var r = await taskCompletionSource.Task!;
        // The CryptoObject from the result wraps the now-authorised cipher, ready for one DoFinal.
        return r?.CryptoObject;
    }

    private string GetStorageKey(string key)
    {
        return $"{_keyPrefix}{key}";
    }
    
    private string EncryptValue(BiometricPrompt.CryptoObject crypto, string value)
    {
        var bytes = System.Text.Encoding.UTF8.GetBytes(value);
        var cipher = crypto.Cipher!;
        var encryptedValue = cipher.DoFinal(bytes).ToBase64();
        // The IV is read after DoFinal; in CBC it is the one chosen at cipher initialisation and
        // must be stored to decrypt later.
        return $"{cipher.GetIV().ToBase64()},{encryptedValue}";
    }
    
    private string? DecryptValue(BiometricPrompt.CryptoObject crypto, string encryptedValue)
    {
        // An empty ciphertext part, as in "AAAA,", gives null without calling the cipher.
        if (string.IsNullOrEmpty(encryptedValue))
        {
            return null;
        }
        var encryptedBytes = Convert.FromBase64String(encryptedValue);
        var cipher = crypto.Cipher!;
        return System.Text.Encoding.UTF8.GetString(cipher.DoFinal(encryptedBytes)!);
    }
}
