using System.IO;
using System.Threading.Tasks;

namespace Business.Contract.Service.ContentEncryption
{
    /// <summary>
    /// Hashes, encrypts and decrypts strings, bytes and streams.
    /// </summary>
    public interface IContentEncryptionService
    {
        /// <summary>
        /// Hashes the original string.
        /// </summary>
        /// <param name="value">The string to be hashed.</param>
        /// <returns>Returns the hashed string.</returns>
        Task<string> HashStringAsync(string value);

        /// <summary>
        /// Encrypts the string. The encrypted string can be passed on to server.
        /// </summary>
        /// <param name="value">The string to be encrypted.</param>
        /// <returns>Returns the encrypted string.</returns>
        Task<string> EncryptStringAsync(string value);

        /// <summary>
        /// Decrypts the encrypted string. The decrypted string can be further used in the app.
        /// </summary>
        /// <param name="value">The encrypted string to be decrypted.</param>
        /// <returns>Returns the decrypted string.</returns>
        Task<string> DecryptStringAsync(string value);

        /// <summary>
        /// Encrypts the original bytes.
        /// </summary>
        /// <param name="value">The original bytes.</param>
        /// <returns>Returns the encrypted bytes.</returns>
        Task<byte[]> EncryptBytesAsync(byte[] value);

        /// <summary>
        /// Decrypts the encrypted bytes.
        /// </summary>
        /// <param name="value">The byte array to decrypt.</param>
        /// <returns>Returns the decrypted data.</returns>
        Task<byte[]> DecryptBytesAsync(byte[] value);

        /// <summary>
        /// Encrypts the original stream.
        /// </summary>
        /// <param name="stream">The stream to encrypt.</param>
        /// <param name="append">If true, "stream" will be left untouched, and encrypted content will be appended at the end of the file. In that case, this method returns a stream containing the original stream with the encrypted content appended at the end.
        ///                      If false, the original stream will be overwritten.</param>
        /// <returns>An encrypted version of "stream". Encryption/decryption will be performed on the fly, as the output stream is being read.</returns>
        Task<Stream> CreateEncryptionInputStreamAsync(Stream stream, bool append = false);

        /// <summary>
        /// Decrypts the encrypted stream.
        /// </summary>
        /// <param name="stream">The stream to decrypt.</param>
        /// <returns>An decrypted version of "stream". Encryption/decryption will be performed on the fly, as the output stream is being read.</returns>
        Task<Stream> CreateDecryptionOutputStreamAsync(Stream stream, bool force = false);

    }
}
