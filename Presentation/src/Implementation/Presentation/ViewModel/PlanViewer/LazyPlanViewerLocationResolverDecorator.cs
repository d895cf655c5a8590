/*
 * Implements the plan viewer location resolver by forwarding each call to an inner resolver held
 * in a Lazy, so the inner resolver is only built when a location is first resolved.
 */
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.PlanViewer;
using System;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer
{
    public class LazyPlanViewerLocationResolverDecorator : IPlanViewerLocationResolver
    {
        private readonly Lazy<IPlanViewerLocationResolver> _lazyInnerResolver;

        public LazyPlanViewerLocationResolverDecorator(Lazy<IPlanViewerLocationResolver> lazyInnerResolver)
        {
            lazyInnerResolver.AssertNotNull(nameof(lazyInnerResolver));

            _lazyInnerResolver = lazyInnerResolver;
        }

        public Task<ILocationContext> ResolveLocationAsync(string reference)
        {
            // Reading Value creates the inner resolver on first access; every later call reuses
            // that same instance.
            return _lazyInnerResolver.Value.ResolveLocationAsync(reference);
        }
    }
}
