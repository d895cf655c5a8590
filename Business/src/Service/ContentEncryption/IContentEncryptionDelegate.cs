/*
 * Groups the asynchronous crypto calls: fetching the Realm database key, hashing a string, paired
 * encrypt and decrypt calls for byte arrays and for strings, and wrapping a stream for encryption
 * or decryption. The stream wrappers take append and force flags, both false by default.
 */
using System.IO;
using System.Threading.Tasks;


namespace Business.Service.ContentEncryption
{
    using Delegate;

    internal interface IContentEncryptionDelegate
    {

        Task<byte[]> GetRealmEncryptionKeyAsync();
        Task<string> HashStringAsync(string value);

        Task<byte[]> EncryptBytesAsync(byte[] value);
        Task<byte[]> DecryptBytesAsync(byte[] value);

        Task<string> EncryptStringAsync(string value);
        Task<string> DecryptStringAsync(string value);

        Task<Stream> CreateEncryptionInputStreamAsync(Stream stream, bool append = false);
        Task<Stream> CreateDecryptionOutputStreamAsync(Stream stream, bool force = false);
    }
}
