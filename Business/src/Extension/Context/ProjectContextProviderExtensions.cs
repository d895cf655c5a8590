using Business.Context.Project;
using Business.Contract.Manager;
using Common.Extension;

namespace Business.Extension.Context
{
    /// <summary>
    /// Static helper class to handle extension methods off the IProjectContextProvider contract
    /// </summary>
    public static class ProjectContextProviderExtensions
    {
        /// <summary>
        /// Static method to retrieve a valid project context instance for the given project context manager
        /// </summary>
        /// <param name="provider">Valid instance of IProjectContextProvider</param>
        /// <param name="manager">Valid instance of IBusinessContextManager, providing CurrentUser and CurrentProject instances</param>
        internal static IProjectContext GetProjectContext(this IProjectContextProvider provider, IBusinessContextManager manager)
        {
            // Check that the provider instance passed in is not a null reference
            provider.AssertNotNull(nameof(provider));

            // Check that the manager provider instance passed in is not a null reference
            manager.AssertNotNull(nameof(manager));

            // Retrieve CurrentUser and CurrentProject instances from manager provided, and pass them to the GetProject method on the provider given
            return provider.GetProjectContext(
                manager.CurrentUser, 
                manager.CurrentProject);
        }
    }
}
