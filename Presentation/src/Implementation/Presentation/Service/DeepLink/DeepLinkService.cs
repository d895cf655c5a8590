/*
 * Restores one or more deep link contexts and keeps the user informed with snackbar messages. The
 * public method runs on the thread pool and processes contexts one after another. For each
 * context, the private method shows an info message, tests the context against six context
 * interfaces in turn, and shows a success or error message depending on whether any matched.
 * Matching contexts go to the restorer that IDeepLinkContextRestorerProvider creates for that
 * interface, and exceptions are sent to the error tracker rather than rethrown.
 */
using System;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Service.DeepLink;
using Presentation.Contract.Service.DeepLink.Context;
using Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer;
using Presentation.Resources.i18n;
using ApplicationService.Contract.Message;
using Presentation.Contract.Factory.ToastMessage;

namespace Presentation.Implementation.Presentation.Service.DeepLink
{
    public class DeepLinkService : IDeepLinkService
    {
        private readonly ILogger _logger;
        private readonly IErrorTracker _errorTracker;
        private readonly IDeepLinkContextRestorerProvider _deepLinkContextRestorerProvider;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        public DeepLinkService(
            ILogger logger,
            IErrorTracker errorTracker,
            IDeepLinkContextRestorerProvider deepLinkContextRestorerProvider,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            errorTracker.AssertNotNull(nameof(errorTracker));
            deepLinkContextRestorerProvider.AssertNotNull(nameof(deepLinkContextRestorerProvider));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _logger = logger;
            _errorTracker = errorTracker;
            _deepLinkContextRestorerProvider = deepLinkContextRestorerProvider;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }

        public Task RestoreContextAsync(params IDeepLinkContext[] deepLinkContexts)
        {
            // Each context is awaited before the next starts, so restorations never overlap and
            // run in array order. An empty array completes at once. A null array makes foreach
            // throw inside Task.Run, which faults the returned task because nothing here catches
            // it.
            return Task.Run(async () =>
            {
                foreach (var context in deepLinkContexts)
                {
                    await RestoreContextAsync(context);
                }
            });
        }

        private async Task RestoreContextAsync(IDeepLinkContext deepLinkContext)
        {
            try
            {
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(Strings.DeepLinkServiceRestoringContextSnackbarMessage));

                // A context may implement several interfaces, and it is restored once for each
                // interface it implements, in the order below. The |= assignments do not
                // short-circuit, so all six checks are awaited even after a match.
                bool hasAtLeastOneContextRestored = false;
                using (_logger.Time("Restoring deep link context"))
                {
                    hasAtLeastOneContextRestored |= await TryRestoreContextAsync<IProjectDeepLinkContext>(deepLinkContext);
                    hasAtLeastOneContextRestored |= await TryRestoreContextAsync<IPlanViewerDeepLinkContext>(deepLinkContext);
                    hasAtLeastOneContextRestored |= await TryRestoreContextAsync<IIssueDeepLinkContext>(deepLinkContext);
                    hasAtLeastOneContextRestored |= await TryRestoreContextAsync<IProcessDeepLinkContext>(deepLinkContext);
                    hasAtLeastOneContextRestored |= await TryRestoreContextAsync<IFormDeepLinkContext>(deepLinkContext);
                    hasAtLeastOneContextRestored |= await TryRestoreContextAsync<IItemFinderDeepLinkContext>(deepLinkContext);
                }

                if (hasAtLeastOneContextRestored)
                {
                    _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(Strings.DeepLinkServiceContextRestoredSnackbarMessage));
                }
                else
                {
                    // Reached when the context implements none of the six interfaces, which
                    // includes a null element because the is test fails for null.
                    _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(Strings.DeepLinkServiceContextRestoringFailedSnackbarMessage));
                }
            }
            catch (Exception ex)
            {
                // Any exception from a restorer lands here. The remaining restorers for this
                // context are skipped, neither the success nor the failure snackbar is shown, and
                // the loop moves on to the next context.
                _errorTracker.NotifyAndTrackError(ex);
            }
        }

        private async Task<bool> TryRestoreContextAsync<TContext>(IDeepLinkContext deepLinkContext)
            where TContext : IDeepLinkContext
        {
            // The pattern test both filters and casts, so GetContextRestorer is only asked for a
            // type the context actually implements.
            if (!(deepLinkContext is TContext castedDeepLinkContext))
            {
                return false;
            }

            using (_logger.Time($"Restoring context: {typeof(TContext)}"))
            {
                await _deepLinkContextRestorerProvider.GetContextRestorer<TContext>().RestoreContextAsync(castedDeepLinkContext);
            }

            return true;
        }
    }
}
