namespace Presentation.Implementation.Presentation.Service.PushAuthentication
{
    using global::Business.Contract.Service.Authentication;
    using Common;
    using global::Common.Extension;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// A push authentication approval service - used to approve push authentication attempts on device.
    /// </summary>
    public class PushAuthenticationApprovalService : global::Presentation.Contract.Service.PushAuthentication.IPushAuthenticationApprovalService
    {
        /// <summary>
        /// The authentication service approves; the other two give the device's part of an
        /// approval request.
        /// </summary>
        private readonly IAuthenticationService _authenticationService;
        private readonly IDeviceRegistrationService _deviceRegistrationService;
        private readonly IHardwareBasedDeviceSignatureService _hardwareBasedDeviceSignatureService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PushAuthenticationApprovalService"/> 
        /// class.
        /// </summary>
        /// <param name="authenticationService">Authentication service.</param>
        /// <param name="deviceRegistrationService">Device registration service.</param>
        public PushAuthenticationApprovalService(IAuthenticationService authenticationService, IDeviceRegistrationService deviceRegistrationService, IHardwareBasedDeviceSignatureService hardwareBasedDeviceSignatureService)
        {
            authenticationService.AssertNotNull(nameof(authenticationService));
            deviceRegistrationService.AssertNotNull(nameof(deviceRegistrationService));
            hardwareBasedDeviceSignatureService.AssertNotNull(nameof(hardwareBasedDeviceSignatureService));
            _authenticationService = authenticationService;
            _deviceRegistrationService = deviceRegistrationService;
            _hardwareBasedDeviceSignatureService = hardwareBasedDeviceSignatureService;
        }

        /// <summary>
        /// Approve push authentication attempt
        /// </summary>
        /// <returns>The approve.</returns>
        /// <param name="authenticationAttemptId">Authentication attempt identifier.</param>
        public async Task Approve(string authenticationAttemptId)
        {
            await _authenticationService.ApprovePushAuthenticationAsync(authenticationAttemptId);
        }

        /// <summary>
        /// Gets the approval request of a push authentication attempt: the attempt id with this
        /// device's registration id and its signature of the attempt id.
        /// </summary>
        /// <returns>The approval request details.</returns>
        /// <param name="authenticationAttemptId">Authentication attempt identifier.</param>
        public Dictionary<string, string> GetApprovalRequest(string authenticationAttemptId)
        {
            var signature = _hardwareBasedDeviceSignatureService.SignAsync(Encoding.UTF8.GetBytes(authenticationAttemptId)).GetAwaiter().GetResult();
            return new Dictionary<string, string>
            {
                { "AuthenticationAttemptId", authenticationAttemptId },
                { "DeviceRegistrationId", _deviceRegistrationService.GetDeviceRegistrationIdAsync().GetAwaiter().GetResult() },
                { "Base64EncodedSignature", Convert.ToBase64String(signature) }
            };
        }
    }
}
