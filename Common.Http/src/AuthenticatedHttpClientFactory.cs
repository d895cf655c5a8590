/*
 * Builds HttpClient instances whose pipeline starts with an AuthenticatedHttpClientHandler, so
 * Bearer requests get the managed access token. Create without arguments wraps a handler from the
 * message handler factory, and the other overload wraps the caller's handler. In both cases the
 * wrapped handler goes to the client factory, which makes the client.
 */
using System.Net.Http;
using Common.Http.Contract;
using Common.Http.Contract.Handler;
using Common.Http.Handler.Factory;

namespace Common.Http
{
    public class AuthenticatedHttpClientFactory : IAuthenticatedHttpClientFactory
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IHttpMessageHandlerFactory _httpMessageHandlerFactory;
        private readonly AuthenticatedHttpClientHandlerFactory _authenticatedHttpClientHandlerFactory;

        public AuthenticatedHttpClientFactory(IHttpClientFactory httpClientFactory,
            IHttpMessageHandlerFactory httpMessageHandlerFactory, AuthenticatedHttpClientHandlerFactory authenticatedHttpClientHandlerFactory)
        {
            _httpClientFactory = httpClientFactory;
            _httpMessageHandlerFactory = httpMessageHandlerFactory;
            _authenticatedHttpClientHandlerFactory = authenticatedHttpClientHandlerFactory;
        }

        public HttpClient Create()
        {
            var authClientHandler = _authenticatedHttpClientHandlerFactory.Create(_httpMessageHandlerFactory.Create());

            return _httpClientFactory.Create(authClientHandler);
        }

        /// <summary>
        /// The given handler sits inside the authenticated one, so it sees each request after the
        /// token has been set.
        /// </summary>
        public HttpClient Create(HttpMessageHandler handler)
        {
            return _httpClientFactory.Create(_authenticatedHttpClientHandlerFactory.Create(handler));
        }
    }
}
