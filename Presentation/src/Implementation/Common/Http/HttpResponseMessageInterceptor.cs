/*
 * Passes a response through the handlers in their given order. The first handler that reports it
 * handled the message supplies the returned message and stops the chain. When none handles it, the
 * original message is returned unchanged; with no handlers, it passes straight through.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Extension;
using Common.Http.Handler;
using System.Net.Http;
using System.Threading.Tasks;

namespace Presentation.Implementation.Common.Http
{
    internal class HttpResponseMessageInterceptor : IHttpResponseMessageInterceptor
    {
        private readonly IList<IHttpResponseMessageInterceptorHandler> _handlers;

        public HttpResponseMessageInterceptor(IEnumerable<IHttpResponseMessageInterceptorHandler> handlers)
        {
            handlers.AssertNotNull(nameof(handlers));

            // Copied once into a list, so later calls do not re-enumerate the injected sequence.
            _handlers = handlers.ToList();
        }

        public async Task<HttpResponseMessage> InterceptAsync(HttpResponseMessage message)
        {
            foreach (var handler in _handlers)
            {
                var handled = await handler.TryHandleAsync(message, out var outputMessage);

                if (handled)
                {
                    return outputMessage;
                }
            }

            return message;
        }
    }
}
