/*
 * Gives business code device signing: callers get the public key in PEM form and have byte arrays
 * signed, both taken from the wrapped application-service implementation held in one field.
 */
using Common.Extension;
using System;
using System.Threading.Tasks;
using ASSignatureService = ApplicationService.Contract.Authentication.IHardwareBasedDeviceSignatureService;
using IHardwareBasedDeviceSignatureService = Business.Contract.Service.Authentication.IHardwareBasedDeviceSignatureService;

namespace Presentation.Implementation.Business
{
    /// <summary>
    /// Adapts the application-service signature service to the business contract by forwarding each
    /// call.
    /// </summary>
    public class HardwareBasedDeviceSignatureService : IHardwareBasedDeviceSignatureService
    {
        private readonly ASSignatureService _asSignatureService;

        public HardwareBasedDeviceSignatureService(ASSignatureService asSignatureService)
        {
            // Rejecting null here lets both forwarding methods call the wrapped service without
            // checks of their own.
            asSignatureService.AssertNotNull(nameof(asSignatureService));

            _asSignatureService = asSignatureService;
        }

        /// <inheritdoc/>
        public async Task<string> GetPemFormatPublicKeyAsync()
        {
            return await _asSignatureService.GetPemFormatPublicKeyAsync();
        }

        /// <inheritdoc/>
        public async Task<byte[]> SignAsync(byte[] data)
        {
            // The data is passed on untouched, so any check of its contents is left to the wrapped
            // service.
            return await _asSignatureService.SignAsync(data);
        }
    }
}
