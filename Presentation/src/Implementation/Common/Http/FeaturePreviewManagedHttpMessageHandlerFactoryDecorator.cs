/*
 * Chooses on every Create call between a plain HttpClientHandler and whatever the wrapped factory
 * produces. The choice follows whether the ManagedHttpMessageHandler feature preview is enabled.
 * Because the configuration is fetched each time, a change in that setting affects the next
 * handler created without rebuilding this factory.
 */
using Common.Contract.Logger;
using Common.Extension;
using Common.Http.Contract.Handler;
using Presentation.Contract.Provider;
using System.Net.Http;
using System.Threading.Tasks;
using Presentation.Contract.Manager;
using Presentation.Implementation.Presentation.Provider;

namespace Presentation.Implementation.Common.Http
{
    /// <summary>
    /// Represents an HttpMessageHandlerFactory to create HttpMessageHandler according to AppFeaturePreview configuration.
    /// </summary>
    internal class FeaturePreviewManagedHttpMessageHandlerFactoryDecorator : IHttpMessageHandlerFactory
    {
        private readonly ILogger _logger;
        private readonly IHttpMessageHandlerFactory _innerFactory;
        private readonly IFeaturePreviewConfigurationManager _featurePreviewConfigurationManager;
        /// <summary>
        /// Initializes a new instance of <see cref="Presentation.Implementation.Common.Http.FeaturePreviewManagedHttpMessageHandlerFactoryDecorator"/>.
        /// </summary>
        public FeaturePreviewManagedHttpMessageHandlerFactoryDecorator(
            ILogger logger,
            IHttpMessageHandlerFactory innerFactory,
            IFeaturePreviewConfigurationManager featurePreviewConfigurationManager)
        {
            logger.AssertNotNull(nameof(logger));
            innerFactory.AssertNotNull(nameof(innerFactory));
            featurePreviewConfigurationManager.AssertNotNull(nameof(featurePreviewConfigurationManager));

            _logger = logger;
            _innerFactory = innerFactory;
            _featurePreviewConfigurationManager = featurePreviewConfigurationManager;
        }

        /// <inheritdoc/>
        public HttpMessageHandler Create()
        {
            // Create is synchronous, so the async configuration lookup runs on the thread pool and
            // the caller blocks until it finishes. A null configuration counts as disabled,
            // because the null-conditional access falls back to false.
            if ((Task.Run(
                    () => _featurePreviewConfigurationManager.GetFeaturePreviewConfigurationAsync(
                        FeaturePreviewNameRegistry.ManagedHttpMessageHandler)).GetAwaiter().GetResult())?.IsEnabled
                ?? false)
            {
                _logger.Debug("Using Managed HttpMessageHandler");
                // Each call returns a new handler, so handlers are not shared between clients.
                return new HttpClientHandler();
            }

            return _innerFactory.Create();
        }
    }
}
