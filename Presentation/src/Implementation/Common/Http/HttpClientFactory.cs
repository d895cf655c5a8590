/*
 * Builds an HttpClient by layering wrappers around a message handler. An empty inner handler of a
 * delegating handler is filled from the handler factory. An optional logging layer comes next,
 * then an optional response interceptor as the outermost layer. The client then gets the
 * configured timeout and, when one is set, the server base address.
 */
using System;
using System.Net.Http;
using Common.Contract.Logger;
using Common.Contract;
using Common.Http.Contract;
using Common.Http.Contract.Handler;
using Common.Http.Handler;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Common.Http
{
    internal class HttpClientFactory : IHttpClientFactory
    {
        private readonly IHttpMessageHandlerFactory _httpMessageHandlerFactory;
        private readonly IConfigurationManager _configurationManager;
        private readonly IHttpResponseMessageInterceptor _httpResponseMessageInterceptor;
        private readonly bool _logHttpContent;
        private readonly ILogger _logger;
        private readonly IConstantProvider _constantProvider;

        public HttpClientFactory(
            ILogger logger,
            IConstantProvider constantProvider,
            IHttpMessageHandlerFactory httpMessageHandlerFactory,
            IConfigurationManager configurationManager,
            IHttpResponseMessageInterceptor httpResponseMessageInterceptor = null,
            bool logHttpContent = false)
        {
            _logger = logger;
            _constantProvider = constantProvider;
            _httpMessageHandlerFactory = httpMessageHandlerFactory;
            _configurationManager = configurationManager;
            _httpResponseMessageInterceptor = httpResponseMessageInterceptor;
            _logHttpContent = logHttpContent;
        }

        public HttpClient Create()
        {
            return Create(_httpMessageHandlerFactory.Create());
        }

        public HttpClient Create(HttpMessageHandler handler)
        {
            // A DelegatingHandler with no inner handler cannot send requests, so a factory-created
            // handler is attached as its end point.
            if (handler is DelegatingHandler delegatingHandler && null == delegatingHandler.InnerHandler)
            {
                delegatingHandler.InnerHandler = _httpMessageHandlerFactory.Create();
            }

            if (_logHttpContent)
            {
                // This layer is added whenever _logHttpContent is true, but request and response
                // content logging are both switched off on it.
                handler = new LoggingHttpClientHandler(_logger, handler)
                {
                    LogHttpRequestContent = false,
                    LogHttpResponseContent = false,
                };
            }

            if (null != _httpResponseMessageInterceptor)
            {
                // Wrapped last so it is outermost and receives each response after the inner
                // layers have run.
                handler = new HttpResponseMessageInterceptorHttpClientHandler(_httpResponseMessageInterceptor, handler);
            }

            var httpClient = new HttpClient(handler)
            {
                Timeout = _constantProvider.HttpClientRequestTimeout
            };

            // Without a configured base URL no BaseAddress is set, so requests made with this
            // client need absolute URIs.
            if (!string.IsNullOrEmpty(_configurationManager.ServerBaseURL))
            {
                httpClient.BaseAddress = new Uri(_configurationManager.ServerBaseURL);
            }

            return httpClient;
        }
    }
}
