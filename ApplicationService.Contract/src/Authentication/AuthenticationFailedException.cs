using System;
using System.Collections.Generic;

namespace ApplicationService.Contract.Authentication
{
    /// <summary>
    /// An exception which is thrown when the device authentication fails.
    /// </summary>
    public class AuthenticationFailedException : Exception
    {
        private IEnumerable<AuthenticationMode> _authenticationModes;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationFailedException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="authenticationModes">The enabled authentication modes which could be used for sign.</param>
        public AuthenticationFailedException(string message, Exception innerException, IEnumerable<AuthenticationMode> authenticationModes) : base(message, innerException)
        {
            // The modes are stored by reference and are not copied, so the sequence the thrower
            // passes is exactly what AuthenticationModes returns, null included.
            _authenticationModes = authenticationModes;
        }

        /// <summary>
        /// Gets the enabled authentication modes which could be used for sign.
        /// </summary>
        public IEnumerable<AuthenticationMode> AuthenticationModes => _authenticationModes;
    }
}
