namespace Presentation.Implementation.Presentation.Service.PushAuthentication
{
    using global::Business.Contract.Service.Authentication;
    using Common;
    using global::Common.Extension;
    using System.Threading.Tasks;

    /// <summary>
    /// A push authentication approval service - used to approve push authentication attempts on device.
    /// </summary>
    public class PushAuthenticationApprovalService : global::Presentation.Contract.Service.PushAuthentication.IPushAuthenticationApprovalService
    {
        /// <summary>
        /// Only the authentication service is used for approval; the other two dependencies are
        /// checked for null and stored but not used here.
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
    }
}
