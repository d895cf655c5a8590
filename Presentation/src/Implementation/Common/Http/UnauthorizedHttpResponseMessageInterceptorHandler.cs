/*
 * Handles 401 Unauthorized responses. Any other status reports not handled and yields a null
 * output message. For a 401 it returns the same message as output and starts the unauthorized
 * handler for the request URI on a background task. The returned task completes with true once
 * that handler finishes.
 */
using Presentation.Contract.Handler.Http;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Extension;

namespace Presentation.Implementation.Common.Http
{
    internal class UnauthorizedHttpResponseMessageInterceptorHandler : IHttpResponseMessageInterceptorHandler
    {
        private readonly IHttpUnauthorizedHandler _httpUnauthorizedHandler;

        public UnauthorizedHttpResponseMessageInterceptorHandler(IHttpUnauthorizedHandler httpUnauthorizedHandler)
        {
            httpUnauthorizedHandler.AssertNotNull(nameof(httpUnauthorizedHandler));

            _httpUnauthorizedHandler = httpUnauthorizedHandler;
        }

        public Task<bool> TryHandleAsync(
            HttpResponseMessage inputMessage,
            out HttpResponseMessage outputMessage)
        {
            if (inputMessage.StatusCode != HttpStatusCode.Unauthorized)
            {
                outputMessage = null;

                return Task.FromResult(false);
            }

            // The method has an out parameter, so it cannot be async; the TaskCompletionSource
            // lets the returned task still wait for the background work.
            var tcs = new TaskCompletionSource<bool>();

            outputMessage = inputMessage;

            Task.Run(async () =>
            {
                try
                {
                    await _httpUnauthorizedHandler.HandleAsync(inputMessage.RequestMessage.RequestUri);
                }
                finally
                {
                    // In finally so the returned task completes with true even when the
                    // unauthorized handler throws; that exception does not reach the caller
                    // awaiting this task.
                    tcs.TrySetResult(true);
                }
            });

            return tcs.Task;
        }
    }
}
