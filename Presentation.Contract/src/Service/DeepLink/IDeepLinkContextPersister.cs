using Presentation.Contract.Service.DeepLink.Context;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.DeepLink
{
    /// <summary>
    /// This interface declares methods for persisting deep link contexts.
    /// </summary>
    public interface IDeepLinkContextPersister
    {
        /// <summary>
        /// Saves the deep link contexts asynchronously.
        /// </summary>
        /// <param name="deepLinkContexts">Deep link contexts to be saved</param>
        Task SaveContextsAsync(IEnumerable<IDeepLinkContext> deepLinkContexts);

        /// <summary>
        /// Restores the saved deep link contexts asynchronously.
        /// </summary>
        /// <returns><see cref="Task" /> representing the restored deep link contexts.</returns>
        Task<IEnumerable<IDeepLinkContext>> RestoreContextsAsync();
    }
}
