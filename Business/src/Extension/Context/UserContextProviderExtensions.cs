using Business.Context.User;
using Business.Contract.Manager;
using Common.Extension;

namespace Business.Extension.Context
{
    /// <summary>
    /// Static helper class to handle extension methods off the IUserContextProvider contract
    /// </summary>
    public static class UserContextProviderExtensions
    {
        /// <summary>
        /// Static method to retrieve a valid user context instance for the given project context manager
        /// </summary>
        /// <param name="provider">Valid instance of IUserContextProvider</param>
        /// <param name="manager">Valid instance of IBusinessContextManager, providing CurrentUser and CurrentProject instances</param>
        internal static IUserContext GetUserContext(this IUserContextProvider provider, IBusinessContextManager manager)
        {
            // Check that the provider instance passed in is not a null reference
            provider.AssertNotNull(nameof(provider));

            // Check that the manager provider instance passed in is not a null reference
            manager.AssertNotNull(nameof(manager));

            // Retrieve CurrentUser instance from manager provided, and pass it to the GetUser method on the provider given
            return provider.GetUserContext(manager.CurrentUser);
        }
    }
}
