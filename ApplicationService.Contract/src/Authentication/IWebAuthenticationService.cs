using System.Threading.Tasks;

namespace ApplicationService.Contract.Authentication
{
    /// <summary>
    /// An interface for authentication using the platform's web view.
    /// </summary>
    public interface IWebAuthenticationService
    {
        /// <summary>
        /// Starts the device authentication process.
        /// </summary>
        /// <remarks>
        /// Will throw an exception on error.
        /// </remarks>
        /// <param name="authenticationURL">The fully qualified authentication URI.</param>
        /// <returns>The authentication result.</returns>
        /// <exception cref="WebAuthenticationFailedException">If the authentication has failed.</exception>
        Task<IAuthenticationResult> AuthenticateAsync(string authenticationURL);
    }
}
