using System.Threading.Tasks;

namespace ApplicationService.Contract.Authentication
{
    /// <summary>
    /// An interface for providing a cryptographic device signature.
    /// </summary>
    public interface IHardwareBasedDeviceSignatureService
    {
        /// <summary>
        /// Gets the PEM-formatted ASN.1 RSA 4096 SubjectPublicKeyInfo object.
        /// </summary>
        Task<string> GetPemFormatPublicKeyAsync();

        /// <summary>
        /// Signs the provided data.
        /// </summary>
        /// <remarks>
        /// Uses SHA512withRSA to sign the provided data.
        /// </remarks>
        /// <param name="data">The data to sign.</param>
        /// <returns>
        /// The signed data, this value will be empty if the data could not be signed.
        /// </returns>
        Task<byte[]> SignAsync(byte[] data);
    }
}
