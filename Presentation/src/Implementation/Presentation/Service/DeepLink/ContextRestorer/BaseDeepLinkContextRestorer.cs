/*
 * Shared base for the deep link restorers below. It checks and keeps the logger and navigation
 * service that each one receives, and exposes them through protected read-only properties. Each
 * subclass supplies RestoreContextAsync for one context interface, and the restorers call
 * NavigationService from it to present their screen.
 */
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Navigation;
using System.Threading.Tasks;
using Presentation.Contract.Service.DeepLink.Context;

namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    public abstract class BaseDeepLinkContextRestorer<TContext> : IDeepLinkContextRestorer<TContext>
        where TContext : IDeepLinkContext
    {
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Implemented once per context type. DeepLinkService awaits it and catches any exception
        /// it throws.
        /// </summary>
        public abstract Task RestoreContextAsync(TContext deepLinkContext);

        protected BaseDeepLinkContextRestorer(
            ILogger logger,
            INavigationService navigationService)
        {
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));

            _logger = logger;
            _navigationService = navigationService;
        }

        protected ILogger Logger
        {
            get
            {
                return _logger;
            }
        }

        protected INavigationService NavigationService
        {
            get
            {
                return _navigationService;
            }
        }
    }
}
