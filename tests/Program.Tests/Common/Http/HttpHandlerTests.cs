/*
 * Runs each HTTP handler from Common.Http through an HttpMessageInvoker, with
 * FakeHttpMessageHandler at the end of the chain to record requests and script responses. The
 * token tests build a BasicAccesTokenManager whose refresh callback counts its calls and stores a
 * numbered token on the manager. The counter shows when the manager asks for a new token. The
 * other tests cover the per-request timeout, logging of failed responses, and replacing a response
 * through an interceptor.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Http.Auth;
using Common.Http.Extension;
using Common.Http.Handler;
using Common.Http.Handler.Factory;
using Xunit;

namespace Program.Tests.Common.Http
{
    public class HttpHandlerTests
    {
        private static readonly Uri ResourceUri = new Uri("http://localhost/api/projects");

        /// <summary>
        /// Answers every request with an empty 200 response.
        /// </summary>
        private static Task<HttpResponseMessage> Ok(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK));
        }

        /// <summary>
        /// Each refresh sets "token1", "token2" and so on, each with the given lifetime; the count
        /// is returned as a function because the captured variable changes after this method
        /// returns.
        /// </summary>
        private static (BasicAccesTokenManager Manager, Func<int> RefreshCount) CreateTokenManager(TimeSpan tokenLifetime)
        {
            var refreshCount = 0;
            BasicAccesTokenManager manager = null;
            // The manager variable is declared before the callback that captures it; the callback
            // only runs during a later token request, after the assignment.
            manager = new BasicAccesTokenManager(new RecordingLogger(), new Lazy<RefreshAccessTokenTaskFactory>(() => (uri, cancellationToken) =>
            {
                refreshCount++;
                manager.SetAccessToken($"token{refreshCount}", tokenLifetime);
                return Task.CompletedTask;
            }));

            return (manager, () => refreshCount);
        }

        [Fact]
        public async Task AuthenticatedHandlerPutsTheTokenOnBearerRequestsOnly()
        {
            var (manager, refreshCount) = CreateTokenManager(TimeSpan.FromHours(1));
            var inner = new FakeHttpMessageHandler(Ok);
            var invoker = new HttpMessageInvoker(new AuthenticatedHttpClientHandlerFactory(manager).Create(inner));

            var bearer = new HttpRequestMessage(HttpMethod.Get, ResourceUri);
            // The placeholder value is expected to be replaced with the manager's current token.
            bearer.Headers.Authorization = new AuthenticationHeaderValue("Bearer", "placeholder");
            var basic = new HttpRequestMessage(HttpMethod.Get, ResourceUri);
            basic.Headers.Authorization = new AuthenticationHeaderValue("Basic", "dXNlcjpwYXNz");
            var anonymous = new HttpRequestMessage(HttpMethod.Get, ResourceUri);

            await invoker.SendAsync(bearer, CancellationToken.None);
            await invoker.SendAsync(basic, CancellationToken.None);
            await invoker.SendAsync(anonymous, CancellationToken.None);

            // The Bearer request triggered the only refresh and carries token1, the Basic header
            // passes unchanged, and the request with no header stays without one.
            Assert.Equal("Bearer token1", inner.Requests[0].Headers.Authorization.ToString());
            Assert.Equal("Basic dXNlcjpwYXNz", inner.Requests[1].Headers.Authorization.ToString());
            Assert.Null(inner.Requests[2].Headers.Authorization);
            Assert.Equal(1, refreshCount());
        }

        [Fact]
        public async Task AccessTokenIsRefreshedOnlyWhenMissingNearExpiryOrInvalidated()
        {
            var (manager, refreshCount) = CreateTokenManager(TimeSpan.FromHours(1));

            // No token exists yet, so the first call refreshes and the second reuses token1.
            Assert.Equal("token1", await manager.GetAccessTokenAsync(ResourceUri));
            Assert.Equal("token1", await manager.GetAccessTokenAsync(ResourceUri));
            Assert.Equal(1, refreshCount());

            // Tokens count as expired 15 minutes before their end.
            manager.SetAccessToken("short-lived", TimeSpan.FromMinutes(10));
            // A 10-minute lifetime is inside the 15-minute margin, so the token counts as expired
            // and a refresh yields token2.
            Assert.Equal("token2", await manager.GetAccessTokenAsync(ResourceUri));

            // Invalidation forces the next call to refresh, giving token3.
            manager.InvalidateAccessToken();
            Assert.Equal("token3", await manager.GetAccessTokenAsync(ResourceUri));
        }

        [Fact]
        public async Task TimeoutHandlerTurnsItsOwnTimeoutIntoTimeoutExceptionButNotTheCallersCancellation()
        {
            // The responder never finishes on its own; only cancellation of the token it receives
            // ends it.
            var inner = new FakeHttpMessageHandler(async (request, cancellationToken) =>
            {
                await Task.Delay(Timeout.Infinite, cancellationToken);
                return new HttpResponseMessage(HttpStatusCode.OK);
            });
            var invoker = new HttpMessageInvoker(new TimeoutHandler { InnerHandler = inner });

            var timedRequest = new HttpRequestMessage(HttpMethod.Get, ResourceUri);
            // When this per-request timeout elapses, TimeoutHandler reports a TimeoutException to
            // the caller.
            timedRequest.SetTimeout(TimeSpan.FromMilliseconds(50));
            await Assert.ThrowsAsync<TimeoutException>(() => invoker.SendAsync(timedRequest, CancellationToken.None));

            // Here the caller's own token cancels and no request timeout is set, so the caller
            // sees an OperationCanceledException rather than a TimeoutException.
            using (var callerCancellation = new CancellationTokenSource(TimeSpan.FromMilliseconds(50)))
            {
                var request = new HttpRequestMessage(HttpMethod.Get, ResourceUri);
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => invoker.SendAsync(request, callerCancellation.Token));
            }
        }

        [Fact]
        public async Task LoggingHandlerLogsFailedResponsesAsErrorsAndStillReturnsThem()
        {
            var logger = new RecordingLogger();
            var inner = new FakeHttpMessageHandler((request, cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound) { Content = new StringContent("no such project") }));
            var invoker = new HttpMessageInvoker(new LoggingHttpClientHandler(logger, inner));

            var response = await invoker.SendAsync(new HttpRequestMessage(HttpMethod.Get, ResourceUri), CancellationToken.None);

            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            // The body can still be read after the handler has logged it.
            Assert.Equal("no such project", await response.Content.ReadAsStringAsync());
            var error = Assert.Single(logger.Entries, e => e.Level == LogLevel.Error);
            // The error message has the form "status code-status name [METHOD]uri : body".
            Assert.Equal($"404-NotFound [GET]{ResourceUri} : no such project", error.Message);
        }

        [Fact]
        public async Task InterceptorHandlerReturnsWhatTheInterceptorMakesOfTheResponse()
        {
            var inner = new FakeHttpMessageHandler((request, cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(HttpStatusCode.Unauthorized)));
            var interceptor = new ReplacingInterceptor();
            // The interceptor sees the original 401 and what it returns, a 403, reaches the
            // caller.
            var invoker = new HttpMessageInvoker(new HttpResponseMessageInterceptorHttpClientHandler(interceptor, inner));

            var response = await invoker.SendAsync(new HttpRequestMessage(HttpMethod.Get, ResourceUri), CancellationToken.None);

            Assert.Equal(HttpStatusCode.Unauthorized, interceptor.Seen.Single());
            Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
        }

        /// <summary>
        /// Records the status of each response it receives and always returns a new 403 response.
        /// </summary>
        private class ReplacingInterceptor : IHttpResponseMessageInterceptor
        {
            public System.Collections.Generic.List<HttpStatusCode> Seen { get; } = new System.Collections.Generic.List<HttpStatusCode>();

            public Task<HttpResponseMessage> InterceptAsync(HttpResponseMessage message)
            {
                Seen.Add(message.StatusCode);
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.Forbidden));
            }
        }
    }
}
