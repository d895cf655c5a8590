/*
 * Checks that the repository document manager reports NotDownloaded, DownloadInProgress and
 * Downloaded, and drops its stored handle, even when the download ended before the manager
 * received the handle. A real ManagedDocumentDownloaderService runs over a fake HTTP handler that
 * always answers 200. The wrapper service waits for the download to end before returning. The
 * persister keeps nothing, so every status change comes from this one download.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Business.Manager.Document;
using Business.Service.Document;
using Common.Http;
using Common.Http.Contract;
using Moq;
using Program.Tests.Common;
using Program.Tests.Common.Http;
using Xunit;

namespace Program.Tests.Business.Manager
{
    /// <summary>
    /// The document repository's manager tracks a download from its handle to its final status.
    /// </summary>
    public class DocumentManagerTests
    {
        /// <summary>
        /// Hands on the downloader's handle only once its download has ended, as a fast download
        /// does when its result comes before the manager listens for it.
        /// </summary>
        private class EndedDownloadDocumentService : IDocumentService
        {
            private readonly IDocumentDownloaderService _downloader;

            public EndedDownloadDocumentService(IDocumentDownloaderService downloader)
            {
                _downloader = downloader;
            }

            public async Task<IDownloadHandle> DownloadDocumentAsync(IDocument document, Func<Stream> destinationStream, CancellationToken? cancellationToken = null)
            {
                var handle = _downloader.DownloadDocument(new Uri("http://localhost/documents/" + document.Id), destinationStream, cancellationToken, true);
                // Awaiting here means the manager never sees an unfinished handle, which is the
                // case under test.
                await handle.Task;
                return handle;
            }
        }

        private class MemoryDocumentPersister : IDocumentPersister
        {
            /// <summary>
            /// Every document is reported as not persisted, in line with the NotDownloaded status
            /// the test expects first.
            /// </summary>
            public bool IsPersisted(IDocument document) => false;
            public IDocumentInfo GetPersistedDocumentInfo(IDocument document) => null;
            public IEnumerable<IDocumentInfo> GetAllPersistedDocumentInfos() => new IDocumentInfo[0];
            /// <summary>
            /// A fresh in-memory stream per call, so nothing downloaded is written to disk.
            /// </summary>
            public Stream GetDocumentWritableStream(IDocument document) => new MemoryStream();
            public Task<bool> DeletePersistedDocument(IDocument document) => Task.FromResult(false);
        }

        [Fact]
        public async Task ADownloadWhoseResultCameBeforeTheManagerListensEndsDownloadedAndUnregistered()
        {
            var inner = new FakeHttpMessageHandler((request, ct) =>
                Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("specifications") }));
            var downloader = new ManagedDocumentDownloaderService(new RecordingLogger(), new FakeHttpClientFactory(inner));
            IDocumentRepositoryDocumentManager manager = new DocumentRepositoryDocumentManager(new NullLogger(),
                new EndedDownloadDocumentService(downloader), new MemoryDocumentPersister(), Mock.Of<IDocumentRepositoryService>());
            var document = new Mock<IDocumentFromRepository>();
            // Adds INotifyPropertyChanged to the mocked document, so a cast to that interface
            // succeeds.
            document.As<INotifyPropertyChanged>();
            document.SetupGet(d => d.Id).Returns("specifications");
            var statuses = new List<DocumentStatus>();

            // Subscribing before the download starts lets the list record every status from the
            // first one on. Disposing the subscription at the end of the block stops further
            // updates.
            using (manager.GetDocumentStatus(document.Object).Subscribe(statuses.Add))
            {
                var handle = await manager.DownloadAsync(document.Object);

                Assert.True(handle.Result.Success);
                Assert.Equal(new[] { DocumentStatus.NotDownloaded, DocumentStatus.DownloadInProgress, DocumentStatus.Downloaded }, statuses);
                // A finished download is expected to be unregistered, so no handle is returned for
                // the document afterwards.
                Assert.Null(manager.GetDocumentDownloadHandle(document.Object));
            }
        }
    }
}
