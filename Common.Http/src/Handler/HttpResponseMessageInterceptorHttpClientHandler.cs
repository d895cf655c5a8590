/*
 * Passes each response from the inner handler through an injected interceptor and returns whatever
 * the interceptor returns, which may be the same message or a new one.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Common.Extension;

namespace Common.Http.Handler
{
	public interface IHttpResponseMessageInterceptor
	{
		Task<HttpResponseMessage> InterceptAsync(HttpResponseMessage message);
	}

	public class HttpResponseMessageInterceptorHttpClientHandler : DelegatingHandler
	{
		private readonly IHttpResponseMessageInterceptor _requestInterceptor;

		public HttpResponseMessageInterceptorHttpClientHandler(IHttpResponseMessageInterceptor requestInterceptor, HttpMessageHandler httpMessageHandler) : base(httpMessageHandler)
		{
			requestInterceptor.AssertNotNull(nameof(requestInterceptor));

			_requestInterceptor = requestInterceptor;
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			// If the inner handler throws, the exception propagates and the interceptor is not
			// called.
			var response = await base.SendAsync(request, cancellationToken);            

			return await _requestInterceptor.InterceptAsync(response);
		}
	}
}
