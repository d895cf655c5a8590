using System;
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
        private readonly SyncHost _host = new SyncHost();
        private readonly SyncServer _server = new SyncServer();

        private Task RunAsync() => new DataSynchronizationService(_server.Client).SynchronizeDataAsync(_host.Configuration, CancellationToken.None);

        [Fact]
        public async Task SynchronizationRunsEveryStepInOrderAgainstTheServer()
        {
            await RunAsync();

            Assert.Equal(new[]
            {
                SynchronizationStep.Initialization, SynchronizationStep.SessionInitialization, SynchronizationStep.CollectLocalResources,
                SynchronizationStep.PushResources, SynchronizationStep.CollectLocalData, SynchronizationStep.PushData, SynchronizationStep.PullData,
                SynchronizationStep.PullResources, SynchronizationStep.ProcessRemoteResources, SynchronizationStep.Completion, SynchronizationStep.Finalization,
            }, _host.Progress.Select(p => p.CurrentSynchronizationStep).Distinct());
            var last = _host.Progress.Last();
            Assert.Equal(100, last.TotalPercentageComplete.Value, 6);
            Assert.Empty(last.RemainingSynchronizationSteps);
            Assert.Equal(11, last.CompletedSynchronizationSteps.Count);
            Assert.Equal(new[]
            {
                "initialize", "installation i1", "session s1", "push started", "push result 2026", "push stopped", "pull started", "chunk a", "chunk b",
                "pull stopped", "download started", "download stopped", "complete s1", "finalize s1",
            }, _host.Log);
            Assert.Equal(new[] { ("r1", ResourceType.DrawingImage), ("r2", ResourceType.Document) }, _host.PulledResources.Select(r => (r.Id, r.ResourceType)));
            Assert.Equal(new[] { "GET resources?pageSize=1&page=1", "GET resources?pageSize=1&page=2" }, _server.Requests.Where(r => r.StartsWith("GET resources")));
        }

        [Fact]
        public async Task AnUnsuccessfulSessionIsResumedWithoutANewInstallationOrSession()
        {
            _host.LastUnsuccessfulSession = new SessionStub();

            await RunAsync();

            Assert.DoesNotContain(_server.Requests, r => r.StartsWith("POST installations") || r.StartsWith("POST sessions"));
            Assert.Contains("finalize s0", _host.Log);
        }

        [Fact]
        public async Task StepProgressFollowsTheDownloadedPages()
        {
            await RunAsync();

            var pages = _host.Downloads.Where(d => d.CurrentPageProgress == null).ToList();
            Assert.Equal(new int?[] { 1, 2 }, pages.Select(p => p.TransferedResourceCount));
            Assert.All(pages, p => Assert.Equal(2, p.ExpectedPageCount));
            var pullResources = _host.Progress.Where(p => p.CurrentSynchronizationStep == SynchronizationStep.PullResources).Select(p => p.CurrentSynchronizationStepPercentageComplete);
            Assert.Contains(50d, pullResources);
            Assert.Equal(100d, pullResources.Last());
        }

        [Fact]
        public async Task AFailedPageIsRetriedAndReportedAsMinorError()
        {
            var failures = 1;
            var resources = _server.Routes["GET resources"];
            _server.Routes["GET resources"] = r => r.RequestUri.Query.Contains("page=2") && failures-- > 0 ? new HttpResponseMessage(HttpStatusCode.InternalServerError) : resources(r);

            await RunAsync();

            Assert.Single(_host.Log, "minor ResourcePageDownloadException");
            Assert.Equal(2, _host.PulledResources.Count);
        }

        [Fact]
        public async Task APageOutOfRetriesFailsTheRunBeforeCompletion()
        {
            _host.DownloadConfig = new DownloadConfig();
            _server.Routes["GET resources"] = r => new HttpResponseMessage(HttpStatusCode.InternalServerError);

            await Assert.ThrowsAsync<ResourceDownloadException>(RunAsync);

            Assert.DoesNotContain(_server.Requests, r => r.StartsWith("GET config"));
            Assert.DoesNotContain("complete s1", _host.Log);
        }

        [Fact]
        public async Task AFailedPushStopsThePushAndTheRun()
        {
            _server.Routes["POST push-session"] = r => new HttpResponseMessage(HttpStatusCode.InternalServerError);

            await Assert.ThrowsAnyAsync<Exception>(RunAsync);

            Assert.Equal("push stopped", _host.Log.Last());
        }

        private class SessionStub : ISynchronizationSession
        {
            public string Id => "s0";
            public string InstallationId => "i1";
            public ISynchronizationSessionMetaData MetaData => null;
        }

        private class DownloadConfig : IResourceDownloadConfiguration
        {
            public int? PageSize => 1;
            public int? RetryCount => 0;
        }
    }
}
