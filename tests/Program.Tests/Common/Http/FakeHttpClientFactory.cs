using System.Net.Http;
using Common.Http.Contract;

namespace Program.Tests.Common.Http
{
    /// <summary>
    /// Makes clients whose innermost handler is the given one, behind the handler the caller passes.
    /// </summary>
    internal class FakeHttpClientFactory : IHttpClientFactory
    {
        private readonly HttpMessageHandler _inner;

        public FakeHttpClientFactory(HttpMessageHandler inner)
        {
            _inner = inner;
        }

        public HttpClient Create()
        {
            return new HttpClient(_inner);
        }

        public HttpClient Create(HttpMessageHandler handler)
        {
            ((DelegatingHandler)handler).InnerHandler = _inner;
            return new HttpClient(handler);
        }
    }
}
