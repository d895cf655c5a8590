/*
 * Lets tests put a scripted handler at the end of a handler chain. Every request that reaches it
 * is kept in Requests, and the reply comes from the supplied function, so tests can inspect
 * exactly what the earlier handlers passed on.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Program.Tests.Common.Http
{
    /// <summary>
    /// Innermost handler that records each request and answers with the given function.
    /// </summary>
    internal class FakeHttpMessageHandler : HttpMessageHandler
    {
        private readonly Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> _respond;

        public FakeHttpMessageHandler(Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> respond)
        {
            _respond = respond;
        }

        public List<HttpRequestMessage> Requests { get; } = new List<HttpRequestMessage>();

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Requests can arrive concurrently, and List is not thread-safe, so additions are
            // serialized.
            lock (Requests)
            {
                Requests.Add(request);
            }

            // The cancellation token is passed on so a responder can wait on it, as the timeout
            // tests do.
            return _respond(request, cancellationToken);
        }
    }
}
