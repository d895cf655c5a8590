/*
 * Encrypts, decrypts and hashes content with one AES key and IV that are loaded from, or first
 * generated into, the configuration delegate and then cached for the life of the instance. Byte
 * and string helpers build on the stream factories: strings become UTF-16 bytes, which are
 * encrypted or hashed and then hex-encoded. Every method that needs the key goes through
 * GetOrCreateAesAsync, so all of them throw while content encryption is disabled. Append mode
 * reopens an existing encrypted stream by decrypting its last block and carrying on the cipher
 * chain from the block before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Business.Delegate;
using Common.Extension;

namespace Business.Service.ContentEncryption
{
    internal class ContentEncryptionDelegate : IContentEncryptionDelegate
    {
        private readonly IBusinessContentEncryptionConfigurationDelegate _businessContentEncryptionConfigurationDelegate;

        /// <summary>
        /// Filled on first use by GetOrCreateAesAsync and never cleared, so a key changed in
        /// configuration later is not picked up by this instance.
        /// </summary>
        private AesManaged _aesCache;
        private HashAlgorithm _hashAlgorithmCache;

        public ContentEncryptionDelegate(IBusinessContentEncryptionConfigurationDelegate businessContentEncryptionConfigurationDelegate)
        {
            businessContentEncryptionConfigurationDelegate.AssertNotNull(nameof(businessContentEncryptionConfigurationDelegate));

            _businessContentEncryptionConfigurationDelegate = businessContentEncryptionConfigurationDelegate;
        }

        public async Task<byte[]> DecryptBytesAsync(byte[] value)
        {
            using (var ms = new MemoryStream(value))
            using (var crypto = await CreateDecryptionOutputStreamAsync(ms))
            {
                // Decrypted output is never longer than the ciphertext, because padding only adds
                // bytes, so a buffer the size of the input always has room for the whole result.
                var original = new byte[value.Length];
                var originalCount = 0;
                int read;
                while ((read = crypto.Read(original, originalCount, value.Length - originalCount)) > 0) originalCount += read;
                return original.Take(originalCount).ToArray();
            }
        }

        public async Task<Stream> CreateDecryptionOutputStreamAsync(Stream encryptedDataStream, bool force = false)
        {
            var aesAlg = await GetOrCreateAesAsync();
            // With force, a separate instance with the same key and IV but no padding is used, so
            // the final block is not checked or stripped for padding; the cached instance keeps
            // its own settings.
            if (force)
            {
                aesAlg = new AesManaged
                {
                    Key = aesAlg.Key,
                    IV = aesAlg.IV,
                    Padding = PaddingMode.None
                };
            }
            var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            return new CryptoStream(encryptedDataStream, decryptor, CryptoStreamMode.Read);
        }

        public async Task<byte[]> EncryptBytesAsync(byte[] value)
        {
            using (var ms = new MemoryStream())
            {
                // Disposing the CryptoStream writes the final padded block into ms, so ToArray
                // must come after this block closes. For example, 10 input bytes come out as one
                // 16-byte block.
                using (var crypto = await CreateEncryptionInputStreamAsync(ms))
                {
                    crypto.Write(value, 0, value.Length);
                }
                return ms.ToArray();
            }
        }

        public async Task<System.IO.Stream> CreateEncryptionInputStreamAsync(System.IO.Stream inputStream, bool append = false)
        {
            var aesAlg = await GetOrCreateAesAsync();
            byte[] rem = null;
            byte[] iv = null;
            // In append mode the stream is positioned at the start of its last block, rem holds
            // that block's decrypted bytes, and iv is the ciphertext block before it, or the
            // configured IV when the stream holds a single block.
            if (append) (rem, iv) = await GetLastEncryptedBlockAndPositionCursor(inputStream, aesAlg.IV);
            var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, iv ?? aesAlg.IV);
            var encrypted = new CryptoStream(inputStream, encryptor, CryptoStreamMode.Write);
            // The old tail is encrypted again ahead of the new data, which overwrites the last
            // block and its padding so the appended output continues the same chain.
            if (rem != null) encrypted.Write(rem, 0, rem.Length);
            return encrypted;
        }

        public async Task<byte[]> GetRealmEncryptionKeyAsync()
        {
            var aes = await GetOrCreateAesAsync();

            // The stored key is followed by 32 zero bytes; with a freshly generated 256-bit key
            // this gives the 64-byte length Realm accepts as an encryption key.
            return aes.Key.Concat(Enumerable.Repeat((byte)0, 32)).ToArray();
        }

        public async Task<string> HashStringAsync(string value)
        {
            // Strings are hashed as their UTF-16 bytes and returned as hex, so the same text
            // always gives the same SHA-256 digest string.
            var stringAsRawBytes = ConvertStringToRawBytes(value);
            return (await HashBytesAsync(stringAsRawBytes)).ToHexString();
        }

        public async Task<string> EncryptStringAsync(string value)
        {
            var stringAsRawBytes = ConvertStringToRawBytes(value);
            return (await EncryptBytesAsync(stringAsRawBytes)).ToHexString();
        }

        public async Task<string> DecryptStringAsync(string value)
        {
            // Input must be the hex form that EncryptStringAsync produces; the bytes are decrypted
            // and then read back as UTF-16.
            var valueAsBytes = value.FromHexStringToByteArray();
            var decrpytedBytes = await DecryptBytesAsync(valueAsBytes);
            return ConvertRawBytesToString(decrpytedBytes);
        }

        private byte[] ConvertStringToRawBytes(string s)
        {
            return Encoding.Unicode.GetBytes(s);
        }

        private string ConvertRawBytesToString(byte[] bytes)
        {
            return Encoding.Unicode.GetString(bytes);
        }

        private Task<byte[]> HashBytesAsync(byte[] value)
        {
            // The hash runs synchronously on the cached algorithm, and the result is wrapped in a
            // completed task to fit the async signature.
            return Task.FromResult(GetOrCreateHashAlgortithm().ComputeHash(value));
        }

        private async Task<AesManaged> GetOrCreateAesAsync()
        {
            // This check comes before the cache, so even an already-created key is refused once
            // the setting reports encryption as disabled.
            if (!_businessContentEncryptionConfigurationDelegate.ContentEncryptionEnabled)
            {
                throw new Exception("Trying to access encryption key while content encryption feature is disabled.");
            }

            if (_aesCache != null)
            {
                return _aesCache;
            }

            var key = await _businessContentEncryptionConfigurationDelegate.GetEncryptionKey();
            AesManaged aes;

            // When nothing is stored yet, a new AES instance supplies a random key and IV. These
            // are persisted as base64 key, a semicolon, then base64 IV, so later runs rebuild the
            // same cipher.
            if (key == null)
            {
                aes = new AesManaged();

                var keyBase64 = Convert.ToBase64String(aes.Key);
                var ivBase64 = Convert.ToBase64String(aes.IV);
                key = keyBase64 + ";" + ivBase64;

                await _businessContentEncryptionConfigurationDelegate.SetEncryptionKey(key);
            }
            else
            {
                // Relies on the stored "key;iv" form: a value without a semicolon fails when
                // indexing the second part, and invalid base64 fails in FromBase64String.
                var splitted = key.Split(new[] { ';' });
                var keyBase64 = splitted[0];
                var ivBase64 = splitted[1];
                aes = new AesManaged
                {
                    Key = Convert.FromBase64String(keyBase64),
                    IV = Convert.FromBase64String(ivBase64)
                };
            }

            _aesCache = aes;

            return _aesCache;
        }

        private HashAlgorithm GetOrCreateHashAlgortithm()
        {
            if (_hashAlgorithmCache != null)
            {
                return _hashAlgorithmCache;
            }

            _hashAlgorithmCache = new SHA256Managed();
            return _hashAlgorithmCache;
        }

        /// <summary>
        /// Returns the decrypted bytes of the stream's last block and the IV needed to re-encrypt
        /// it, and leaves the stream positioned at the start of that last block. An empty stream
        /// returns null bytes with the given IV.
        /// </summary>
        private async Task<(byte[], byte[])> GetLastEncryptedBlockAndPositionCursor(System.IO.Stream stream, byte[] iv)
        {
            byte[] buffered = null;
            long length = stream.Length;
            if (length > 0)
            {
                byte[] block = new byte[iv.Length];
                // With at least two blocks, the second-to-last ciphertext block is read and copied
                // into iv, since in CBC it is the IV for the last block. For a 48-byte stream the
                // read starts at offset 16 and leaves the position at 32.
                if (length >= iv.Length * 2)
                {
                    stream.Seek(iv.Length * -2, System.IO.SeekOrigin.End);
                    stream.Read(block, 0, block.Length);
                    block.CopyTo(iv, 0);
                    
                }
                else
                {
                    // With a single block, the configured IV stays in use and the position moves
                    // to that block's start.
                    stream.Seek(-iv.Length, System.IO.SeekOrigin.End);
                }
                stream.Read(block, 0, block.Length);
                // Moves back to the start of the last block so the caller's encryptor overwrites
                // it.
                stream.Seek(-iv.Length, System.IO.SeekOrigin.End);

                var aesAlg = await GetOrCreateAesAsync();
                using (MemoryStream ms = new MemoryStream(block))
                using (var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, iv))
                using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                {
                    buffered = new byte[iv.Length];
                    // One read of the decrypted block is taken as the remainder; padding is
                    // removed, so a block holding 5 data bytes gives 5 bytes here.
                    var bufferedCount = cs.Read(buffered, 0, buffered.Length);
                    buffered = buffered.Take(bufferedCount).ToArray();
                }
            }
            return (buffered, iv);
        }
    }
}
