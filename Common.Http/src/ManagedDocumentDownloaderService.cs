/*
 * Downloads a URI into a destination stream on a background task and returns a handle carrying the
 * task, progress stats, result and a Cancel method. A semaphore limits concurrent downloads, and
 * each download makes up to a set number of attempts. Each attempt streams the body into a temp
 * file, and the data is copied to the destination only once the transfer has finished. An optional
 * per-URI ETag cache sends If-None-Match and replays the cached bytes on 304. The shared
 * HttpClient is built on first use around a TimeoutHandler, which applies the timeout set on each
 * request.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Common.Http.Contract;
using Common.Http.Extension;
using Common.IO;

namespace Common.Http
{
	public class ManagedDocumentDownloaderService : IDocumentDownloaderService
	{
		/// <summary>
		/// Handle returned to callers. It owns the source that Cancel triggers, and once it is
		/// disposed, Cancel does nothing because the source is gone.
		/// </summary>
		class DownloadHandle : IDownloadHandle, INotifyPropertyChanged, IDisposable
		{
			private readonly CancellationTokenSource _cancellationTokenSource;
			private bool _disposed;

			public event PropertyChangedEventHandler PropertyChanged;

			public DownloadHandle(CancellationTokenSource cancellationTokenSource)
			{
				cancellationTokenSource.AssertNotNull(nameof(cancellationTokenSource));

				_cancellationTokenSource = cancellationTokenSource;
			}

			#region IDownloadHandle implementation

			public BytesTransferStat Stat { get; set; }

			public Result Result { get; set; }

			public Uri Uri { get; set; }

			public Task<Result> Task { get; set; }

			public void Cancel()
			{
				if (!_disposed)
					_cancellationTokenSource.Cancel();
			}
            #endregion IDownloadHandle implementation

            #region IDisposable implementation
            #region IDisposable Support
            private bool _disposedValue = false;
         	
            protected virtual void Dispose(bool disposing)
            {
                if (!_disposedValue)
                {
                    if (disposing)
                    {
                        _cancellationTokenSource.Cancel();
                        _cancellationTokenSource.Dispose();
                        _disposed = true;
                    }

                    _disposedValue = true;
                }
            }

         	~DownloadHandle()
            {
               Dispose(false);
            }

            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
            #endregion IDisposable Support
            #endregion IDisposable implementation
         }

		private readonly ILogger _logger;
		private readonly IHttpClientFactory _clientFactory;
		private readonly int _downloadMaxRetry;
		private readonly int _downloadTimeOutMilliSeconds;
		private readonly int _concurentDownloadLimit;
		private readonly Lazy<HttpClient> _client;
		private readonly SemaphoreSlim _semaphoreSlim;
		/// <summary>
		/// Maps each URI to its last ETag and full body. Entries are only added or overwritten, so
		/// cached bodies stay in memory.
		/// </summary>
		private readonly ConcurrentDictionary<Uri, (string ETag, byte[] Content)> _eTagCache = new ConcurrentDictionary<Uri, (string ETag, byte[] Content)>();

		/// <summary>
		/// A concurrency limit of 0 leaves every download waiting until cancelled. A retry count of
		/// 0 skips the loop and leaves Result unset.
		/// </summary>
		public ManagedDocumentDownloaderService(ILogger logger, IHttpClientFactory clientFactory, int downloadMaxRetry = 3, int downloadTimeOutMilliSeconds = 100000, int concurentDownloadLimit = 10)
		{
			logger.AssertNotNull(nameof(logger));
			clientFactory.AssertNotNull(nameof(clientFactory));

			_logger = logger;
			_clientFactory = clientFactory;
			_downloadMaxRetry = downloadMaxRetry;
			_downloadTimeOutMilliSeconds = downloadTimeOutMilliSeconds;
			_concurentDownloadLimit = concurentDownloadLimit;
			_client = new Lazy<HttpClient>(() =>
			{
				return _clientFactory.Create(new Handler.TimeoutHandler());
			});
			_semaphoreSlim = new SemaphoreSlim(concurentDownloadLimit);
		}

		public IDownloadHandle DownloadDocument(Uri uri, string filePath, CancellationToken? cancellationToken = null)
		{
			uri.AssertNotNull(nameof(uri));

			if (string.IsNullOrWhiteSpace(filePath))
				throw new ArgumentNullException("filePath cannot be null or empty");

            // The file is created only after a successful HTTP transfer, so a download whose
            // transfer fails on every attempt leaves no file at filePath.
            var streamFactory = (Func<Stream>)(() =>
            {
                return File.Create(filePath, 2048, FileOptions.None);
            });
            
            return DownloadDocument(uri, streamFactory, cancellationToken, true);
		}

		public IDownloadHandle DownloadDocument(Uri uri, Stream stream, CancellationToken? cancellationToken = null)
		{
			uri.AssertNotNull(nameof(uri));
			stream.AssertNotNull(nameof(stream));

			return DownloadDocument(uri, () => stream, cancellationToken, false);
		}

		public IDownloadHandle DownloadDocument(Uri uri, Func<Stream> streamProvider, CancellationToken? cancellationToken = null, bool disposeStream = true, bool useETagCache = false)
		{
			uri.AssertNotNull(nameof(uri));
			streamProvider.AssertNotNull(nameof(streamProvider));

			var cancellationSource = new CancellationTokenSource();
			var downloadCancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationSource.Token, cancellationToken ?? CancellationToken.None);
			var downloadHandle = new DownloadHandle(cancellationSource) { Uri = uri };

			downloadHandle.Task = Task.Run(async () =>
			{
				var ct = downloadCancellationSource.Token;

				// If cancellation comes while waiting, the task ends before the try, so no slot is
				// released and Result stays unset.
				await _semaphoreSlim.WaitAsync(ct); // take semaphore

				try
				{
					ct.ThrowIfCancellationRequested();

					var client = _client.Value;
					var attempt = 0;

					try
					{
						Exception exception = null;

						// Every check increments attempt. With a limit of 3, attempts run as 1 to
						// 3, and the final failing check leaves attempt at 4.
						while (attempt++ < _downloadMaxRetry)
						{
							// A cancellation caught inside an attempt leads back to this check,
							// which throws to the outer catch and records a failed result.
							ct.ThrowIfCancellationRequested();

							exception = null;

							using (_logger.Time($"[ManagedDownload {(attempt > 0 ? $" Attempt #{attempt}" : string.Empty)}] Getting \"{uri}\""))
							{
								string tempFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

								try
								{
									var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, uri);
									
									// The TimeoutHandler in the client reads this value. A timeout
									// there surfaces as an exception and triggers another attempt.
									httpRequestMessage.SetTimeout(TimeSpan.FromMilliseconds(_downloadTimeOutMilliSeconds));

									// With the cache off or no entry, cached is the default value
									// with a null ETag, so no conditional header is sent.
									var cached = useETagCache && _eTagCache.TryGetValue(uri, out var entry) ? entry : default;
									if (cached.ETag != null)
										httpRequestMessage.Headers.TryAddWithoutValidation("If-None-Match", cached.ETag);
									
									var response = await client.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseHeadersRead, ct);

									if ((int)response.StatusCode >= 400)
										throw new Exception($"Http error, status code {response.StatusCode}");

									ct.ThrowIfCancellationRequested();

									using (var sourceStream = await response.Content.ReadAsStreamAsync())
									using (var tempFileOutputStream = File.Open(tempFilePath, FileMode.Create, FileAccess.Write))
									{
										long? contentLength = response.Content.Headers.ContentLength;

										var totalBytes = !contentLength.HasValue || contentLength <= 0 ? (ulong?)null : Convert.ToUInt64(contentLength.Value);
										// A 304 with a cached ETag writes the cached bytes instead
										// of the empty body.
										if (response.StatusCode == System.Net.HttpStatusCode.NotModified && cached.ETag != null)
											await tempFileOutputStream.WriteAsync(cached.Content, 0, cached.Content.Length, ct);
										else
											await sourceStream.CopyToAsync(tempFileOutputStream, stat => downloadHandle.Stat = stat, ct, totalBytes);
									}

									// The cache keeps the bytes just written to the temp file, and
									// a 304 leaves the entry unchanged.
									if (useETagCache && response.StatusCode != System.Net.HttpStatusCode.NotModified && response.Headers.ETag != null)
										_eTagCache[uri] = (response.Headers.ETag.ToString(), File.ReadAllBytes(tempFilePath));

									// no problem, copy back temp to target stream
									using (var tempFileInputStream = File.OpenRead(tempFilePath))
									{
										// The destination is requested only now, so it never
										// receives part of a failed HTTP transfer.
										var targetStream = streamProvider();

										await tempFileInputStream.CopyToAsync(targetStream);

										if (disposeStream)
											targetStream.Dispose();
										else
											await targetStream.FlushAsync();
									}

									_logger.Debug("[ManagedDownload] Finished");

									downloadHandle.Result = ResultFactory.Ok();

									break;
								}
								catch (Exception ex)
								{
									_logger.Error($"File download error [{uri}]: \n" + ex);

									// Only the last attempt's error is kept, and it is wrapped
									// after the loop.
									exception = ex;
								}
								finally
								{
									if (File.Exists(tempFilePath))
										File.Delete(tempFilePath);
								}
							}
						}

						// Reached only when every attempt failed. The message shows the count one
						// past the limit, e.g. Attempt #4 with 3 retries.
						if (exception != null)
							throw new AggregateException($"[ManagedDownload {(attempt > 0 ? $" Attempt #{attempt}" : string.Empty)}] Getting \"{uri}\"\n" +
								$"Impossible to download the document within {_downloadMaxRetry} attempts...", exception);
					}
					catch (Exception ex)
					{
						// A failure is stored in Result and the task still completes normally, so
						// callers check Result rather than catching.
						downloadHandle.Stat = BytesTransferStat.Zero;
						downloadHandle.Result = ResultFactory.Failed(ex);
					}

					return downloadHandle.Result;
				}
				finally
				{
					// Runs on success, on failure and when cancellation escapes the inner try, so
					// the slot is always returned once taken.
					_semaphoreSlim.Release();

					// don't want the user to dispose the handle until the download is done
					downloadHandle.Dispose();
				}

			});

			// Returned before the download finishes; callers await Task or watch Stat and Result.
			return downloadHandle;
		}
	}
}
