/*
 * Returns the restorer for a deep-link context type that callers pick by generic argument, not by
 * runtime value.
 */
namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    using global::Presentation.Contract.Service.DeepLink.Context;

    public interface IDeepLinkContextRestorerProvider
    {
        IDeepLinkContextRestorer<TContext> GetContextRestorer<TContext>() where TContext : IDeepLinkContext;
    }
}
