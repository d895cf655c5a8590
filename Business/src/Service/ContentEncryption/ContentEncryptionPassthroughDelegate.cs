/*
 * Implements the content encryption contract as a no-op. Bytes, strings and streams pass back
 * unchanged, hashing returns its input as is, and no Realm key is provided.
 */
using System.IO;
using System.Threading.Tasks;

namespace Business.Service.ContentEncryption
{
    /*
     * This delegate do not encrypt content and is intended to be used when content encryption is disabled
     */

    internal class ContentEncryptionPassthroughDelegate : IContentEncryptionDelegate
    {
        /// <summary>
        /// Takes no dependencies and holds no state, so one instance gives the same results no
        /// matter how it is shared.
        /// </summary>
        public ContentEncryptionPassthroughDelegate()
        {

        }

        /// <summary>
        /// The force flag is ignored, since there is no padding to skip when nothing was encrypted.
        /// </summary>
        public Task<Stream> CreateDecryptionOutputStreamAsync(Stream stream, bool force = false)
        {
            return Task.FromResult(stream);
        }

        public Task<Stream> CreateEncryptionInputStreamAsync(Stream stream, bool append = false)
        {
            if (append)
            {
                // Append mode only moves the position to the end, so later writes land after the
                // existing content instead of overwriting it.
                stream.Seek(0, System.IO.SeekOrigin.End);
            }
            return Task.FromResult(stream);
        }

        public Task<byte[]> DecryptBytesAsync(byte[] value)
        {
            return Task.FromResult(value);
        }

        public Task<string> DecryptStringAsync(string value)
        {
            return Task.FromResult(value);
        }

        public Task<byte[]> EncryptBytesAsync(byte[] value)
        {
            return Task.FromResult(value);
        }

        public Task<string> EncryptStringAsync(string value)
        {
            return Task.FromResult(value);
        }

        public Task<byte[]> GetRealmEncryptionKeyAsync()
        {
            // Returns null, meaning no key is supplied, unlike the encrypting delegate, which
            // always returns a key.
            return Task.FromResult<byte[]>(null);
        }

        public Task<string> HashStringAsync(string value)
        {
            // The value comes back as given, so a hash here equals its plain input.
            return Task.FromResult(value);
        }
    }
}
