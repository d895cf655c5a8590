/*
 * Bounds each call to the inner handler by the timeout stored on the request, or by DefaultTimeout
 * of 100 seconds. A cancellation caused by that timer is turned into a TimeoutException.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Common.Http.Extension;

namespace Common.Http.Handler
{
	public class TimeoutHandler : DelegatingHandler
	{
		public TimeSpan DefaultTimeout { get; set; } = TimeSpan.FromSeconds(100);

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			using (var cts = GetCancellationTokenSource(request, cancellationToken))
			{
				try
				{
					return await base.SendAsync(request, cts?.Token ?? cancellationToken);
				}
				catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
				{
					// The filter lets the caller's own cancellations through unchanged, so only
					// the timer's cancellation becomes a timeout.
					throw new TimeoutException();
				}
			}
		}

		private CancellationTokenSource GetCancellationTokenSource(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var timeout = request.GetTimeout() ?? DefaultTimeout;

			// An infinite timeout creates no source, and the caller's token is passed on directly.
			if (timeout == Timeout.InfiniteTimeSpan)
			{
				return null;
			}

			var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

			cts.CancelAfter(timeout);
			
			return cts;
		}
	}
}
