using System.Collections.Generic;

namespace ApplicationService.Contract.Authentication
{
    /// <summary>
    /// Provides the configurable setup for the authentication.
    /// </summary>
    /// <remarks>
    /// As not all operating systems support specifying the authentication modes you must make sure to use the <see cref="IDeviceAuthenticationService.GetEnabledAuthenticationModesAsync"/> when specifying this value.
    /// </remarks>
    public struct AuthenticationConfiguration
    {
        /// <summary>
        /// Gets the authentication message. 
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the authentication modes to be used when authenticating
        /// </summary>
        public IEnumerable<AuthenticationMode> AuthenticationModes { get; set; }
    }
}
