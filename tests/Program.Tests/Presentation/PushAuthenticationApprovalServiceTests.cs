/*
 * Checks that the approval request built for an authentication attempt carries the attempt id, the
 * device registration id from the registration service, and the attempt's signature from the
 * hardware signature service.
 */
using System.Threading.Tasks;
using Business.Contract.Service.Authentication;
using Presentation.Implementation.Presentation.Service.PushAuthentication;
using Program.Tests.Business.Contract;
using Xunit;

namespace Program.Tests.Presentation
{
    public class PushAuthenticationApprovalServiceTests
    {
        [Fact]
        public void The_approval_request_of_an_attempt_carries_the_device_and_its_signature_of_the_attempt()
        {
            var service = new PushAuthenticationApprovalService(
                Fake.Of<IAuthenticationService>(),
                Fake.Of<IDeviceRegistrationService>(("GetDeviceRegistrationIdAsync", Task.FromResult("device-1"))),
                Fake.Of<IHardwareBasedDeviceSignatureService>(("SignAsync", Task.FromResult(new byte[] { 1, 2, 3 }))));

            var request = service.GetApprovalRequest("attempt-1");

            Assert.Equal("attempt-1", request["AuthenticationAttemptId"]);
            Assert.Equal("device-1", request["DeviceRegistrationId"]);
            // The signature is carried as base64 text of the stub's bytes, not as the raw array.
            Assert.Equal("AQID", request["Base64EncodedSignature"]);
        }
    }
}
