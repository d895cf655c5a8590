/*
 * Logs each request and response around the inner handler at trace level, and logs non-success
 * responses at error level with status, method, URI and body. Bodies are printed as UTF-8 only
 * when shorter than 10240 bytes. Each logging block catches its own exceptions and logs their
 * message, so a failure while logging does not stop the request or drop the response.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;

namespace Common.Http.Handler
{
	public class LoggingHttpClientHandler : DelegatingHandler
	{
		private readonly ILogger _logger;
		public bool LogHttpRequestContent { get; set; } = true;
		public bool LogHttpResponseContent { get; set; } = true;

		public LoggingHttpClientHandler(ILogger logger, HttpMessageHandler handler): base(handler)
		{
			logger.AssertNotNull(nameof(logger));

			_logger = logger;
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			try
			{
				_logger.Trace("Request:");
				_logger.Trace(request.ToString());

				if (request.Content != null)
				{
					// The body is read even when LogHttpRequestContent is false; only the printing
					// depends on the flag.
					var content = await request.Content.ReadAsByteArrayAsync();

					if (LogHttpRequestContent)
					{
						// A 10239-byte body is printed, while 10240 bytes or more gets a short
						// notice instead.
						if (content.Length < 10240)
						{
							_logger.Trace(Encoding.UTF8.GetString(content));
						}
						else
						{
							_logger.Trace($"Request content too long to be displayed...");
						}
					}
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex.Message);
			}

			var response = await base.SendAsync(request, cancellationToken);

			try
			{
                if (!response.IsSuccessStatusCode)
				{
					string statusPart = $"{((int)response.StatusCode)}-{response.StatusCode}";
					string requestPart = $"[{request.Method}]{request.RequestUri}";
					// The error body is read here as a string, then read again below as bytes when
					// response content logging is on.
					string contentPart = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync();

					_logger.Error(statusPart + " " + requestPart + " : " + contentPart);
				}

                _logger.Trace($"Response: [{request.Method} - {request.RequestUri}]");
                _logger.Trace(response.ToString());

				if (LogHttpResponseContent && response.Content != null)
				{
					var content = await response.Content.ReadAsByteArrayAsync();

					if (content.Length < 10240)
					{
						_logger.Trace(Encoding.UTF8.GetString(content));
					}
					else
					{
						_logger.Trace($"Response content too long to be displayed...");
					}
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex.Message);
			}

			return response;
			}
	}
}
