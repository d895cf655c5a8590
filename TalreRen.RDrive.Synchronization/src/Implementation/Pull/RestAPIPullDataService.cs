/*
 * Streams a session's data from the server as a MessagePack response and passes each deserialized
 * chunk, in arrival order, to the caller's chunk processor. PullAsync creates a Refit client from
 * the factory, may add a max-chunk-size header, and then reads the response stream one MessagePack
 * structure at a time. A background loop reports progress every 500 ms, and the main loop reports
 * again after each processed chunk. Both go through ReportProgress and share lastReportedProgress
 * behind a one-slot semaphore. Cancelling the linked token source in the finally block stops the
 * background loop when reading ends or fails.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MessagePack;
using Refit;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.API;
using TalreRen.RDrive.Synchronization.Contract.Pull;
using TalreRen.RDrive.Synchronization.Extension;
using CoreWebApi.Sync;

namespace TalreRen.RDrive.Synchronization.Implementation.Pull
{
    /// <summary>
    /// Rest Api Implementation
    /// </summary>
    internal class RestAPIPullDataService : IPullDataService
    {
        /// <summary>
        /// Used to create a fresh pull client on each PullAsync call.
        /// </summary>
        private readonly IAPIServiceFactory _apiServiceProvider;
        /// <summary>
        /// Options passed to every chunk deserialization.
        /// </summary>
        private readonly MessagePackSerializerOptions _messagePackSerializerOptions;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="apiServiceProvider"></param>
        /// <param name="messagePackSerializerOptions"></param>
        public RestAPIPullDataService(IAPIServiceFactory apiServiceProvider, MessagePackSerializerOptions messagePackSerializerOptions)
        {
            _ = apiServiceProvider.AssertNotNull(nameof(apiServiceProvider));
            _ = messagePackSerializerOptions.AssertNotNull(nameof(messagePackSerializerOptions));

            _apiServiceProvider = apiServiceProvider;
            _messagePackSerializerOptions = messagePackSerializerOptions;
        }

        /// <summary>
        /// Pull Data and hands each received chunk to the chunk processor
        /// </summary>
        /// <param name="project"></param>
        /// <param name="session"></param>
        /// <param name="pullDataConfiguration"></param>
        /// <param name="progress"></param>
        /// <param name="pullDataChunkProcessor"></param>
        /// <param name="cancellationToken"></param>
        public async Task PullAsync(IProject project, ISynchronizationSession session, IPullDataConfiguration pullDataConfiguration, IProgress<DataDownloadProgress> progress, IPullDataChunkProcessor pullDataChunkProcessor, CancellationToken? cancellationToken = default)
        {
            _ = project.AssertNotNull(nameof(project));
            _ = session.AssertNotNull(nameof(session));
            _ = progress.AssertNotNull(nameof(progress));
            _ = pullDataChunkProcessor.AssertNotNull(nameof(pullDataChunkProcessor));

            // A null token becomes CancellationToken.None, so every call below gets a non-nullable
            // token.
            var cancellationTokenSafe = cancellationToken ?? CancellationToken.None;
            var apiService = _apiServiceProvider.Create<IPullRestAPI>();
            var headerCollections = new Dictionary<string, string>();

            // pullDataConfiguration is not asserted, so it may be null; then no header is sent.
            // For example, MaxChunkSize 1048576 sends the header value "1048576".
            var messagePackMaxChunkSize = pullDataConfiguration?.MaxChunkSize;
            if (messagePackMaxChunkSize.HasValue)
                headerCollections.Add("MESSAGE-PACK-MAX-CHUNK-SIZE", messagePackMaxChunkSize.Value.ToString());

            using (var httpResponseMessage = await apiService.PullDataAsync(project.Code, session.Id, headerCollections, cancellationTokenSafe))
            {
                // A non-success status throws here, before any body is read, so the processor
                // receives no chunks.
                httpResponseMessage.EnsureSuccessStatusCode();

                // Because the source is linked to the caller's token, the background loop also
                // stops when the caller cancels, not only in the finally block.
                var combinedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(new[] { cancellationTokenSafe });
                using (var stream = await httpResponseMessage.Content.ReadAsStreamAsync())
                {
                    using (var streamReader = new MessagePackStreamReader(stream))
                    {
                        try
                        {
                            var reportingCancellationToken = combinedCancellationTokenSource.Token;

                            // Holds the most recent report. Each new report copies the expected
                            // size and count from it and falls back to its sizes when the stream
                            // can't provide them.
                            var lastReportedProgress = default(DataDownloadProgress);
                            // With a count of one, the timer and the chunk loop can't interleave
                            // their read-then-write of lastReportedProgress. Without it, a timer
                            // report could overwrite a freshly incremented chunk count with the
                            // old one.
                            var reportingSemaphore = new SemaphoreSlim(1);

                            async Task ReportProgressEveryInterval()
                            {
                                // Once the token is cancelled, WaitAsync below throws
                                // OperationCanceledException or the condition fails, and either
                                // way the task ends.
                                while (reportingCancellationToken.IsCancellationRequested == false)
                                {
                                    await reportingSemaphore.WaitAsync(reportingCancellationToken);

                                    try
                                    {
                                        // Timer reports keep the current chunk count and only
                                        // refresh the byte figures.
                                        lastReportedProgress = ReportProgress(stream, lastReportedProgress.ProcessedChunkCount, lastReportedProgress, progress);
                                    }
                                    finally
                                    {
                                        reportingSemaphore.Release();
                                    }

                                    await Task.Delay(TimeSpan.FromMilliseconds(500d));
                                }
                            };

                            // Started without awaiting; its completion and exceptions are not
                            // observed.
                            _ = Task.Run(ReportProgressEveryInterval, reportingCancellationToken);

                            // ReadAsync yields null at end of stream, so the pattern fails and the
                            // loop ends.
                            while (await streamReader.ReadAsync(cancellationTokenSafe) is ReadOnlySequence<byte> readOnlySequence)
                            {
                                cancellationTokenSafe.ThrowIfCancellationRequested();

                                // Each MessagePack structure in the stream is one SyncPullDTO.
                                var syncPullDTO = MessagePackSerializer.Deserialize<SyncPullDTO>(ref readOnlySequence, _messagePackSerializerOptions, cancellationTokenSafe);

                                // Awaited before the next read, so chunks are processed one at a
                                // time and in order.
                                await pullDataChunkProcessor.ProcessChunkAsync(syncPullDTO, cancellationTokenSafe);

                                await reportingSemaphore.WaitAsync();

                                try
                                {
                                    // The count grows by one per chunk: after the third chunk it
                                    // is 3.
                                    lastReportedProgress = ReportProgress(stream, lastReportedProgress.ProcessedChunkCount + 1, lastReportedProgress, progress);
                                }
                                finally
                                {
                                    reportingSemaphore.Release();
                                }
                            }
                        }
                        finally
                        {
                            // Runs on normal end, on exceptions and on cancellation, so the
                            // reporting loop never outlives the call.
                            combinedCancellationTokenSource.Cancel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a report from the stream's Length and Position. When either property throws, as
        /// unseekable streams may, the previous value is kept. The expected size and expected chunk
        /// count are carried over unchanged.
        /// </summary>
        private DataDownloadProgress ReportProgress(Stream stream, ulong processedChunkCount, DataDownloadProgress lastProgress, IProgress<DataDownloadProgress> progress)
        {
            var transferSize = lastProgress.Transferred;

            try
            {
                transferSize = (ulong)stream.Length;
            }
            catch
            {
            }

            var processedSize = lastProgress.Processed;

            try
            {
                processedSize = (ulong)stream.Position;
            }
            catch { }

            var newProgress = new DataDownloadProgress(transferSize, lastProgress.ExpectedTranferSize, processedSize, processedChunkCount, lastProgress.ExpectedChunkCount);

            progress.Report(newProgress);

            return newProgress;
        }

        /// <summary>
        /// Holds the same header name that PullAsync writes as a literal.
        /// </summary>
        internal static class PullRestAPIConstants
        {
            public const string MESSAGE_PACK_MAX_CHUNK_SIZE_HEADER_NAME = "MESSAGE-PACK-MAX-CHUNK-SIZE";
        }

        /// <summary>
        /// Rest API Pull Api Client
        /// </summary>
        [Headers("Authorization: Bearer")]
        internal interface IPullRestAPI
        {
            /// <summary>
            /// Refit fills projectCode and sessionId into the route and adds the dictionary entries
            /// as request headers. The raw response is returned so the caller reads and
            /// deserializes the body itself.
            /// </summary>
            [Get("/api/{projectCode}/synchronization/{sessionId}/pull-session")]
            [Headers("Accept: application/x-msgpack")]
            Task<HttpResponseMessage> PullDataAsync(string projectCode, string sessionId, [HeaderCollection] IDictionary<string, string> headers, CancellationToken cancellationToken);
        }
    }
}
