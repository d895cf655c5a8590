/*
 * Checks ManagedDocumentDownloaderService against scripted HTTP answers. A failed attempt is
 * retried up to downloadMaxRetry attempts, and the body of a successful attempt is copied into the
 * caller's stream, which stays open. The handle raises PropertyChanged for Result when the
 * download ends. When every attempt fails, the result reports failure and the target stream
 * factory is never called.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Common.Http;
using Common.Http.Contract;
using Xunit;

namespace Program.Tests.Common.Http
{
    public class ManagedDocumentDownloaderServiceTests
    {
        private static readonly Uri DocumentUri = new Uri("http://localhost/documents/plan.pdf");

        /// <summary>
        /// Every request waits for the gate and then answers with the next status in the array, so
        /// the array needs at least as many codes as the requests made.
        /// </summary>
        private static FakeHttpMessageHandler Answering(Task gate, params HttpStatusCode[] statusCodes)
        {
            var attempt = 0;
            return new FakeHttpMessageHandler(async (request, cancellationToken) =>
            {
                await gate;
                return new HttpResponseMessage(statusCodes[attempt++]) { Content = new StringContent("plan content") };
            });
        }

        [Fact]
        public async Task FailedAttemptIsRetriedAndTheBodyReachesTheCallersStreamWhichStaysOpen()
        {
            // The gate holds the first answer back until the PropertyChanged handler is attached,
            // so the notification about Result cannot be missed.
            var gate = new TaskCompletionSource<bool>();
            var inner = Answering(gate.Task, HttpStatusCode.InternalServerError, HttpStatusCode.OK);
            var service = new ManagedDocumentDownloaderService(new RecordingLogger(), new FakeHttpClientFactory(inner), downloadMaxRetry: 3);
            var target = new MemoryStream();
            var resultNotified = false;

            var handle = service.DownloadDocument(DocumentUri, target);
            // Document managers wait for this notification to learn that a download ended.
            ((INotifyPropertyChanged)handle).PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(IDownloadHandle.Result))
                    resultNotified = true;
            };
            gate.SetResult(true);
            var result = await handle.Task;

            Assert.True(result.Success);
            // The 500 answer was retried once and the 200 answer ended the download: two requests.
            Assert.Equal(2, inner.Requests.Count);
            Assert.Equal("plan content", Encoding.UTF8.GetString(target.ToArray()));
            // A writable stream shows that the service did not dispose the caller's stream.
            Assert.True(target.CanWrite);
            Assert.True(resultNotified);
        }

        [Fact]
        public async Task DownloadFailsAfterTheLastAttemptWithoutTouchingTheTarget()
        {
            // At most three attempts are made, so the fourth code, OK, is never reached.
            var inner = Answering(Task.CompletedTask, HttpStatusCode.NotFound, HttpStatusCode.NotFound, HttpStatusCode.NotFound, HttpStatusCode.OK);
            var service = new ManagedDocumentDownloaderService(new RecordingLogger(), new FakeHttpClientFactory(inner), downloadMaxRetry: 3);
            var targetOpened = false;

            var handle = service.DownloadDocument(DocumentUri, () =>
            {
                targetOpened = true;
                return new MemoryStream();
            });
            var result = await handle.Task;

            Assert.False(result.Success);
            Assert.Equal(3, inner.Requests.Count);
            // The target stream is opened only for a successful download, so after three failures
            // the factory was never called.
            Assert.False(targetOpened);
            // The handle keeps the same result object that its task returned.
            Assert.Same(result, handle.Result);
        }
    }
}
