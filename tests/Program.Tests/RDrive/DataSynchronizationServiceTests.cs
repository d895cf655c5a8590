/*
 * Tests that run DataSynchronizationService against a SyncServer, whose HTTP client answers
 * requests through a route table, and a SyncHost, which supplies the configuration and records
 * progress, log lines, pulled resources and transfer reports. Each test can replace a route or a
 * host setting, then calls RunAsync and checks what the host recorded and which requests the
 * server received. Routes are keyed by method and path. A test can swap a route for a wrapper that
 * fails some requests and passes the rest to the saved handler. Every test gets a fresh host and
 * server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Exceptions.Resource;
using Xunit;

namespace Program.Tests.RDrive
{
    public class DataSynchronizationServiceTests
    {
        /// <summary>
        /// xUnit creates a new test-class instance for each test, so host and server state never
        /// carries over between tests.
        /// </summary>
        private readonly SyncHost _host = new SyncHost();
        private readonly SyncServer _server = new SyncServer();

        /// <summary>
        /// Each run gets a new service over the server's client and the host's current
        /// configuration, so settings changed earlier in a test apply to that run.
        /// </summary>
        private Task RunAsync() => new DataSynchronizationService(_server.Client).SynchronizeDataAsync(_host.Configuration, CancellationToken.None);

        [Fact]
        public async Task SynchronizationRunsEveryStepInOrderAgainstTheServer()
        {
            await RunAsync();

            // Distinct keeps the order in which each step first appears, so this checks the step
            // sequence rather than how many reports each step made.
            Assert.Equal(new[]
            {
                SynchronizationStep.Initialization, SynchronizationStep.SessionInitialization, SynchronizationStep.CollectLocalResources,
                SynchronizationStep.PushResources, SynchronizationStep.CollectLocalData, SynchronizationStep.PushData, SynchronizationStep.PullData,
                SynchronizationStep.PullResources, SynchronizationStep.ProcessRemoteResources, SynchronizationStep.Completion, SynchronizationStep.Finalization,
            }, _host.Progress.Select(p => p.CurrentSynchronizationStep).Distinct());
            var last = _host.Progress.Last();
            // The precision of six decimal places allows for rounding when step percentages are
            // combined into a total.
            Assert.Equal(100, last.TotalPercentageComplete.Value, 6);
            Assert.Empty(last.RemainingSynchronizationSteps);
            // Eleven is the number of steps listed above, so a finished run has every step
            // completed and none remaining.
            Assert.Equal(11, last.CompletedSynchronizationSteps.Count);
            // The log fixes the protocol order: installation and session before the push, push
            // before pull, resource download after data pull, then completion and finalization of
            // the same session s1.
            Assert.Equal(new[]
            {
                "initialize", "installation i1", "session s1", "push started", "push result 2026", "push stopped", "pull started", "chunk a", "chunk b",
                "pull stopped", "download started", "download stopped", "complete s1", "finalize s1",
            }, _host.Log);
            Assert.Equal(new[] { ("r1", ResourceType.DrawingImage), ("r2", ResourceType.Document) }, _host.PulledResources.Select(r => (r.Id, r.ResourceType)));
            // Resources are requested one per page, so the two pulled resources take two requests,
            // with page numbers starting at 1.
            Assert.Equal(new[] { "GET resources?pageSize=1&page=1", "GET resources?pageSize=1&page=2" }, _server.Requests.Where(r => r.StartsWith("GET resources")));
        }

        [Fact]
        public async Task AnUnsuccessfulSessionIsResumedWithoutANewInstallationOrSession()
        {
            // A stored unsuccessful session makes the service reuse session s0 rather than create
            // an installation or session, and the run ends by finalizing s0.
            _host.LastUnsuccessfulSession = new SessionStub();

            await RunAsync();

            Assert.DoesNotContain(_server.Requests, r => r.StartsWith("POST installations") || r.StartsWith("POST sessions"));
            Assert.Contains("finalize s0", _host.Log);
        }

        [Fact]
        public async Task StepProgressFollowsTheDownloadedPages()
        {
            await RunAsync();

            // Reports with no in-page progress are the per-page ones, one after each downloaded
            // page.
            var pages = _host.Downloads.Where(d => d.CurrentPageProgress == null).ToList();
            // After page 1 one resource has been transferred, and after page 2 both have.
            Assert.Equal(new int?[] { 1, 2 }, pages.Select(p => p.TransferedResourceCount));
            Assert.All(pages, p => Assert.Equal(2, p.ExpectedPageCount));
            var pullResources = _host.Progress.Where(p => p.CurrentSynchronizationStep == SynchronizationStep.PullResources).Select(p => p.CurrentSynchronizationStepPercentageComplete);
            // 50 is one of two pages done, and the last PullResources report reaches 100.
            Assert.Contains(50d, pullResources);
            Assert.Equal(100d, pullResources.Last());
        }

        [Fact]
        public async Task AFailedPageIsRetriedAndReportedAsMinorError()
        {
            var failures = 1;
            var resources = _server.Routes["GET resources"];
            // Only the first page-2 request fails: failures-- > 0 holds once (1 > 0) and then not
            // (0 > 0), and && short-circuits, so page-1 requests never decrement the counter.
            _server.Routes["GET resources"] = r => r.RequestUri.Query.Contains("page=2") && failures-- > 0 ? new HttpResponseMessage(HttpStatusCode.InternalServerError) : resources(r);

            await RunAsync();

            // The retried page is reported once as a minor error, and both resources still arrive.
            Assert.Single(_host.Log, "minor ResourcePageDownloadException");
            Assert.Equal(2, _host.PulledResources.Count);
        }

        [Fact]
        public async Task APageOutOfRetriesFailsTheRunBeforeCompletion()
        {
            // One resource per page and zero retries, so the first 500 response fails the whole
            // download.
            _host.DownloadConfig = new DownloadConfig();
            _server.Routes["GET resources"] = r => new HttpResponseMessage(HttpStatusCode.InternalServerError);

            await Assert.ThrowsAsync<ResourceDownloadException>(RunAsync);

            // No config request and no completion of s1 means the download failure ends the run
            // before its later steps.
            Assert.DoesNotContain(_server.Requests, r => r.StartsWith("GET config"));
            Assert.DoesNotContain("complete s1", _host.Log);
        }

        [Fact]
        public async Task AFailedDownloadStopsTheDownloadAndTheRun()
        {
            _host.DownloadConfig = new DownloadConfig();
            _server.Routes["GET resources"] = r => new HttpResponseMessage(HttpStatusCode.InternalServerError);

            await Assert.ThrowsAsync<ResourceDownloadException>(RunAsync);

            // The download is still stopped when it fails, and that is the last thing logged.
            Assert.Equal("download stopped", _host.Log.Last());
        }

        [Fact]
        public async Task AFailedPushStopsThePushAndTheRun()
        {
            // The exception type from a failed push is not fixed here, so any exception is
            // accepted.
            _server.Routes["POST push-session"] = r => new HttpResponseMessage(HttpStatusCode.InternalServerError);

            await Assert.ThrowsAnyAsync<Exception>(RunAsync);

            Assert.Equal("push stopped", _host.Log.Last());
        }

        [Fact]
        public async Task LocalResourcesAreUploadedWithTheirProgressAndResults()
        {
            // r2 already exists in the store, and r2 does not override existing blobs.
            using var blobs = new BlobStore();
            blobs.Existing.Add("r2");
            _host.LocalResources.Add(new LocalResource("r1", 3000, true));
            _host.LocalResources.Add(new LocalResource("r2", 1000, false));
            string request = null;
            _server.Routes["POST resource-upload-storage"] = r =>
            {
                request = r.Content.ReadAsStringAsync().Result;
                // The storage answer gives each resource a SAS URI under the blob store's root, so
                // the uploads go to the local store.
                return SyncServer.Json("{\"storages\":[{\"provider\":\"azureBlobStorage\",\"uploadConfigurations\":["
                    + string.Join(",", new[] { "r1", "r2" }.Select(id => $"{{\"sasUri\":\"{blobs.Root}c/{id}?sig=s\",\"resourceId\":\"{id}\"}}")) + "]}]}");
            };

            await RunAsync();

            Assert.Contains("\"resourceType\":\"FormFieldHistoryImage\"", request);
            Assert.Equal(3000, blobs.Stored["r1"]);
            // r1 is written (3000 bytes) and receives a storage id, while r2 counts as uploaded
            // without one because it already existed and may not be overwritten.
            Assert.Equal(new[] { ("r1", UploadStatus.Uploaded, "v-r1"), ("r2", UploadStatus.Uploaded, null) },
                _host.UploadResults.Select(r => (r.Resource.Id, r.UploadStatus, r.StorageId)).OrderBy(r => r.Id));
            // 4000 is 3000 + 1000, the two resource lengths. Progress reports can arrive after the
            // run returns, so the test waits up to 5 seconds and locks the list while reading it.
            Assert.True(SpinWait.SpinUntil(() => { lock (_host.Uploads) return _host.Uploads.Any(u => u.Transferred == 4000); }, 5000));
            lock (_host.Uploads)
                Assert.All(_host.Uploads, u => Assert.Equal(4000ul, u.ExpectedTranferSize));
        }

        [Fact]
        public async Task AnArchiveWithAFolderEntryHasItsFilesPulled()
        {
            var resources = _server.Routes["GET resources"];
            // Page 1 becomes a zip holding a folder entry and a file under it, while page 2 keeps
            // the saved handler.
            _server.Routes["GET resources"] = r =>
            {
                if (r.RequestUri.Query.Contains("page=2"))
                    return resources(r);
                var zip = new MemoryStream();
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                {
                    archive.CreateEntry("DrawingImages/");
                    using (var writer = new StreamWriter(archive.CreateEntry("DrawingImages/r1.png").Open()))
                        writer.Write("r1");
                }
                var response = SyncServer.Bytes(zip.ToArray());
                response.Headers.Add("Resource-Count", "2");
                return response;
            };

            await RunAsync();

            // The folder entry must not be reported as a minor error, and the file under it is
            // still pulled as r1.
            Assert.DoesNotContain(_host.Log, l => l.StartsWith("minor"));
            Assert.Equal(new[] { ("r1", ResourceType.DrawingImage), ("r2", ResourceType.Document) }, _host.PulledResources.Select(r => (r.Id, r.ResourceType)));
        }

        /// <summary>
        /// An upload source whose stream is a zero-filled buffer of Length bytes, created only on
        /// first use.
        /// </summary>
        private class LocalResource : IUploadableResource
        {
            public LocalResource(string id, int length, bool overrideIfExist)
            {
                Id = id;
                Length = (ulong)length;
                OverrideIfExist = overrideIfExist;
                Stream = new Lazy<Stream>(() => new MemoryStream(new byte[length]));
            }

            public string Id { get; }
            public ResourceType ResourceType => ResourceType.FormFieldValueImage;
            public string MimeType => "image/png";
            public Lazy<Stream> Stream { get; }
            public ulong Length { get; }
            public bool OverrideIfExist { get; }
            public IDictionary<string, object> MetaData { get; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// A stored session s0 of installation i1, with no metadata.
        /// </summary>
        private class SessionStub : ISynchronizationSession
        {
            public string Id => "s0";
            public string InstallationId => "i1";
            public ISynchronizationSessionMetaData MetaData => null;
        }

        /// <summary>
        /// One resource per page and no retries.
        /// </summary>
        private class DownloadConfig : IResourceDownloadConfiguration
        {
            public int? PageSize => 1;
            public int? RetryCount => 0;
        }
    }
}
