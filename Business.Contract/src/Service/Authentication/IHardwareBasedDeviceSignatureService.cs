/*
 * Exposes a device public key in PEM form and signs byte data with the device key.
 */
using System.Threading.Tasks;

namespace Business.Contract.Service.Authentication
{
    public interface IHardwareBasedDeviceSignatureService
    {
        Task<string> GetPemFormatPublicKeyAsync();
        Task<byte[]> SignAsync(byte[] data);
    }
}
