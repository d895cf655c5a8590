/*
 * Asynchronously restores app state from a deep-link context, with one restorer per context type
 * TContext.
 */
namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    using System.Threading.Tasks;

    using global::Presentation.Contract.Service.DeepLink.Context;

    public interface IDeepLinkContextRestorer<TContext> where TContext : IDeepLinkContext
    {
        Task RestoreContextAsync(TContext deepLinkContext);
    }
}
