using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Authentication
{
    /// <summary>
    /// An interface for authentication using some of the platform's biometric shortcuts.
    /// </summary>
    public interface IDeviceAuthenticationService
    {
        /// <summary>
        /// Gets the authentication modes enabled on the device.
        /// </summary>
        Task<IEnumerable<AuthenticationMode>> GetEnabledAuthenticationModesAsync();

        /// <summary>
        /// Performs authentication using the specified authentication configuration.
        /// </summary>
        /// <param name="authenticationConfiguration">The authentication configuration.</param>
        Task AuthenticateAsync(AuthenticationConfiguration authenticationConfiguration);
    }
}
