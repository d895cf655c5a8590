/*
 * Exposes content encryption, and the Realm encryption key, through one service that forwards
 * every call to either the encrypting delegate or the passthrough one. The choice is made once in
 * the constructor from the configuration setting. Apart from an extra argument check on
 * append-mode streams, each method is a direct forward, so behaviour and failures come from the
 * chosen delegate.
 */
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Service.ContentEncryption;
using Business.Delegate;
using Common.Extension;

namespace Business.Service.ContentEncryption
{
    /// <summary>
    /// Implements both the service contract and the Realm key provider, so the key used for the
    /// database follows the same enabled or disabled choice as content encryption.
    /// </summary>
    internal class ContentEncryptionService : IContentEncryptionService, IRealmEncryptionKeyProvider
    {
        private readonly IBusinessContentEncryptionConfigurationDelegate _businessContentEncryptionSettingDelegate;
        private readonly IContentEncryptionDelegate _contentEncryptionDelegate;

        public ContentEncryptionService(IBusinessContentEncryptionConfigurationDelegate businessContentEncryptionSettingDelegate,
            ContentEncryptionDelegate contentEncryptionDelegate,
            ContentEncryptionPassthroughDelegate contentEncryptionPassthroughDelegate)
        {
            businessContentEncryptionSettingDelegate.AssertNotNull(nameof(businessContentEncryptionSettingDelegate));
            contentEncryptionDelegate.AssertNotNull(nameof(contentEncryptionDelegate));
            // Both delegates are required even though only one is kept, so a missing registration
            // fails here regardless of the setting.
            contentEncryptionPassthroughDelegate.AssertNotNull(nameof(contentEncryptionPassthroughDelegate));

            _businessContentEncryptionSettingDelegate = businessContentEncryptionSettingDelegate;

            // The setting is read only here; a change made after construction does not switch this
            // instance to the other delegate.
            if (_businessContentEncryptionSettingDelegate.ContentEncryptionEnabled)
            {
                _contentEncryptionDelegate = contentEncryptionDelegate;
            }
            else
            {
                _contentEncryptionDelegate = contentEncryptionPassthroughDelegate;
            }
        }

        public Task<Stream> CreateDecryptionOutputStreamAsync(Stream stream, bool force = false)
        {
            return _contentEncryptionDelegate.CreateDecryptionOutputStreamAsync(stream, force);
        }

        public Task<Stream> CreateEncryptionInputStreamAsync(Stream stream, bool append = false)
        {
            if (append)
            {
                // Append mode needs to read and seek because the encrypting delegate reads back
                // the last blocks and the passthrough delegate seeks to the end. A stream lacking
                // either ability is refused with an ArgumentException naming append, before any
                // delegate work.
                if (!stream.CanSeek || !stream.CanRead)
                {
                    throw new System.ArgumentException("Supplied stream must be readable and seekable when using append mode.", nameof(append));
                }
            }
            return _contentEncryptionDelegate.CreateEncryptionInputStreamAsync(stream, append);
        }

        public Task<byte[]> DecryptBytesAsync(byte[] value)
        {
            return _contentEncryptionDelegate.DecryptBytesAsync(value);
        }

        public Task<byte[]> EncryptBytesAsync(byte[] value)
        {
            return _contentEncryptionDelegate.EncryptBytesAsync(value);
        }

        public Task<string> HashStringAsync(string value)
        {
            return _contentEncryptionDelegate.HashStringAsync(value);
        }

        public Task<byte[]> GetRealmEncryptionKeyAsync()
        {
            return _contentEncryptionDelegate.GetRealmEncryptionKeyAsync();
        }

        public Task<string> EncryptStringAsync(string value)
        {
            return _contentEncryptionDelegate.EncryptStringAsync(value);
        }

        public Task<string> DecryptStringAsync(string value)
        {
            return _contentEncryptionDelegate.DecryptStringAsync(value);
        }
    }
}
