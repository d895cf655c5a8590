using Presentation.Contract.Service.DeepLink.Context;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.DeepLink
{
    /// <summary>
    /// This interface declares methods for deep link service.
    /// </summary>
    public interface IDeepLinkService
    {
        /// <summary>
        /// Restores the passed deep link contexts asynchronously.
        /// </summary>
        /// <param name="deepLinkContexts">Deep link contexts</param>
        Task RestoreContextAsync(params IDeepLinkContext[] deepLinkContexts);
    }
}
