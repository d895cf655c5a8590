/*
 * Test doubles for a synchronization run. SyncHost implements every host-side interface the
 * configuration needs and records what it is told. SyncServer is an in-memory HttpMessageHandler
 * that answers from a route table keyed by method and last path segment. BlobStore is a real
 * HttpListener on a free loopback port that takes blob uploads. The defaults model a first run: no
 * installation, no pending session, and no local download config, so the config is fetched from
 * the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CoreWebApi.Sync;
using MessagePack;
using TalreRen.RDrive.Synchronization;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Implementation.Factory;
using ResourceType = TalreRen.RDrive.Synchronization.Contract.ResourceType;

namespace Program.Tests.RDrive
{
    /// <summary>
    /// The host side of a sync run: every collaborator of the configuration, writing what it is
    /// told into Log.
    /// </summary>
    internal class SyncHost : ISynchronizationInitializer, IProject, IProgress<SynchronizationProgress>, IInstallationManager, IInstallation, IDeviceInfo,
        ISynchronizationSessionManager, ISynchronizationLocalDataCollector, ISynchronizationDataProgressListener, ISynchronizationResourceTransferProgressListener,
        ISynchronizationRemoteDataManager, ISynchronizationRemoteDataHandler, ISynchronizationErrorListener, ISynchronizationFinalizer
    {
        public readonly List<string> Log = new List<string>();
        public readonly List<SynchronizationProgress> Progress = new List<SynchronizationProgress>();
        public readonly List<ResourceDownloadTransferProgress> Downloads = new List<ResourceDownloadTransferProgress>();
        public readonly List<TransferProgress> Uploads = new List<TransferProgress>();
        /// <summary>
        /// Null until OnPushResourcesUploadStopped runs.
        /// </summary>
        public List<IResourceUploadResult> UploadResults;
        /// <summary>
        /// Null until HandlePullResourcesAsync runs.
        /// </summary>
        public List<IResource> PulledResources;
        /// <summary>
        /// False by default, so TryGetInstallation fails and the service creates an installation on
        /// the server.
        /// </summary>
        public bool HasInstallation;
        public ISynchronizationSession LastUnsuccessfulSession;
        public IResourceDownloadConfiguration DownloadConfig;
        public List<IUploadableResource> LocalResources = new List<IUploadableResource>();

        /// <summary>
        /// Built anew on each access. The casts pick the With overload for each role, as this one
        /// object fills them all.
        /// </summary>
        public SynchronizationConfiguration Configuration => new SynchronizationConfiguration.Builder()
            .With((ISynchronizationInitializer)this).With((IProject)this).With((IProgress<SynchronizationProgress>)this)
            .With((IInstallationManager)this).With((ISynchronizationSessionManager)this).With((ISynchronizationLocalDataCollector)this)
            .With((ISynchronizationDataProgressListener)this).With((ISynchronizationResourceTransferProgressListener)this)
            .With((ISynchronizationRemoteDataManager)this).With((ISynchronizationRemoteDataHandler)this)
            .With((ISynchronizationErrorListener)this).With((ISynchronizationFinalizer)this).Build();

        /// <summary>
        /// "i1" matches the id that the server's installation and session routes return.
        /// </summary>
        public string Id => "i1";
        public string Code => "P1";
        public IDeviceInfo DeviceInfo => this;
        public string Device => "Pixel";
        public string Manufacturer => "Google";
        public string DeviceName => "Phone";
        public string Version => "14";
        public string Platform => "Android";
        public string Idiom => "Phone";
        public string DeviceType => "Phone";

        public Task InitializeAsync(IProject project) => Done("initialize");
        public void Report(SynchronizationProgress value) => Progress.Add(value);
        /// <summary>
        /// Hands itself out as the installation only when HasInstallation is set.
        /// </summary>
        public bool TryGetInstallation(out IInstallation installation) { installation = HasInstallation ? this : null; return HasInstallation; }
        public Task<IDeviceInfo> CollectDeviceInfoAsync() => Task.FromResult<IDeviceInfo>(this);
        public void OnInstallationCreated(IInstallation installation) => Log.Add("installation " + installation.Id);
        public bool TryGetLastUnsucessfulSession(out ISynchronizationSession session) { session = LastUnsuccessfulSession; return session != null; }
        public void OnSynchronizationSessionCreated(ISynchronizationSession session) => Log.Add("session " + session.Id);
        public void OnSynchronizationSessionComplete(ISynchronizationSession session) => Log.Add("complete " + session.Id);
        public Task<IDictionary<string, object>> CollectClientMetaDataAsync() => Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object> { ["app"] = "1.0" });
        public Task<SyncPushDTO> CollectLocalDataAsync() => Task.FromResult(new SyncPushDTO());
        public Task<IEnumerable<IUploadableResource>> CollectLocalResourcesAsync() => Task.FromResult<IEnumerable<IUploadableResource>>(LocalResources);
        public void OnPushDataStarted() => Log.Add("push started");
        public void OnPushDataStopped() => Log.Add("push stopped");
        public void OnPullDataStarted() => Log.Add("pull started");
        public void OnPullDataProgress(DataDownloadProgress dataDownloadProgress) { }
        public void OnPullDataStopped() => Log.Add("pull stopped");
        public void OnPushResourcesUploadStarted() => Log.Add("upload started");
        /// <summary>
        /// Locked because upload progress may arrive from other threads, and the tests read this
        /// list under the same lock.
        /// </summary>
        public void OnPushResourcesUploadProgress(TransferProgress transferProgress) { lock (Uploads) Uploads.Add(transferProgress); }
        public void OnPushResourcesUploadStopped(IEnumerable<IResourceUploadResult> results) => UploadResults = results.ToList();
        public void OnPullResourcesDownloadStarted() => Log.Add("download started");
        public void OnPullResourcesDownloadProgress(ResourceDownloadTransferProgress transferProgress) => Downloads.Add(transferProgress);
        public void OnPullResourcesDownloadStopped() => Log.Add("download stopped");
        public IEnumerable<ResourceType> GetResourceTypeFilter() => null;
        public bool TryGetPullDataConfig(out IPullDataConfiguration pullDataConfiguration) { pullDataConfiguration = null; return false; }
        /// <summary>
        /// Succeeds only when a test has set DownloadConfig; otherwise the service must look
        /// elsewhere.
        /// </summary>
        public bool TryGetResourceDownloadConfig(out IResourceDownloadConfiguration resourceDownloadConfiguration) { resourceDownloadConfiguration = DownloadConfig; return DownloadConfig != null; }
        /// <summary>
        /// Logs just the year of the synced date, which the server route sets to 2026.
        /// </summary>
        public Task HandlePushDataResultAsync(SyncPushResultDTO result) => Done("push result " + result.SyncedDate.Year);
        /// <summary>
        /// Single throws unless the chunk removes exactly one issue, which is how the server builds
        /// each chunk.
        /// </summary>
        public Task HandlePullDataChunkAsync(SyncPullDTO pullData) => Done("chunk " + pullData.Remove.Issues.Single());
        public Task HandlePullResourcesAsync(IEnumerable<IResource> resources) { PulledResources = resources.ToList(); return Task.CompletedTask; }
        public void OnMinorError(Exception exception) => Log.Add("minor " + exception.GetType().Name);
        public Task FinalizeAsync(IProject project, ISynchronizationSession synchronizationSession) => Done("finalize " + synchronizationSession.Id);

        private Task Done(string entry)
        {
            Log.Add(entry);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Stands in for the sync server: answers each endpoint from Routes, by method and path end,
    /// and keeps the requests it got.
    /// </summary>
    internal class SyncServer : HttpMessageHandler
    {
        public readonly List<string> Requests = new List<string>();
        public readonly Dictionary<string, Func<HttpRequestMessage, HttpResponseMessage>> Routes;

        /// <summary>
        /// The defaults form one successful run: installation i1, session s1, a push result, two
        /// pull chunks, a config of page size 1 with one retry, and two resource pages.
        /// </summary>
        public SyncServer()
        {
            // The push result and the pull chunks are serialized with these options.
            var options = MessagePackSerializerOptionsFactory.Create();
            Routes = new Dictionary<string, Func<HttpRequestMessage, HttpResponseMessage>>
            {
                ["POST installations"] = r => Json("{\"id\":\"i1\"}"),
                ["POST sessions"] = r => Json("{\"id\":\"s1\",\"installationId\":\"i1\"}"),
                ["POST push-session"] = r => Bytes(MessagePackSerializer.Serialize(new SyncPushResultDTO { SyncedDate = new DateTimeOffset(2026, 1, 1, 0, 0, 0, TimeSpan.Zero) }, options)),
                ["GET pull-session"] = r => Bytes(Chunk("a", options).Concat(Chunk("b", options)).ToArray()),
                ["GET config"] = r => Json("{\"pageSize\":1,\"retryCount\":1}"),
                ["GET resources"] = r => r.RequestUri.Query.Contains("page=2") ? Archive(2, "Documents/r2.pdf") : Archive(2, "DrawingImages/r1.png"),
            };
        }

        /// <summary>
        /// The handler is not disposed with the client, so each new client reuses this server and
        /// its recorded state.
        /// </summary>
        public HttpClient Client() => new HttpClient(this, false) { BaseAddress = new Uri("http://sync.test") };

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The key keeps only the last path segment; for example, POST /x/push-session becomes
            // "POST push-session". The query is recorded but not part of the key, and an unknown
            // key makes Routes throw.
            var key = request.Method + " " + request.RequestUri.AbsolutePath.Split('/').Last();
            Requests.Add(key + request.RequestUri.Query);
            return Routes[key](request);
        }

        public static HttpResponseMessage Json(string json) => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") };

        public static HttpResponseMessage Bytes(byte[] bytes) => new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(bytes) };

        /// <summary>
        /// A zip with one empty file per entry path, and the total count in the Resource-Count header.
        /// </summary>
        public static HttpResponseMessage Archive(int resourceCount, params string[] entries)
        {
            // Each entry's content is its own path text. leaveOpen keeps the stream usable after
            // disposing the archive writes the zip's central directory.
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (var entry in entries)
                    using (var writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                        writer.Write(entry);

            var response = Bytes(zip.ToArray());
            response.Headers.Add("Resource-Count", resourceCount.ToString());
            return response;
        }

        private static byte[] Chunk(string removedIssue, MessagePackSerializerOptions options)
        {
            // Each chunk removes exactly one issue, which HandlePullDataChunkAsync logs.
            var chunk = new SyncPullDTO();
            chunk.Remove.Issues.Add(removedIssue);
            return MessagePackSerializer.Serialize(chunk, options);
        }
    }

    /// <summary>
    /// Stands in for blob storage on the loopback address: stores each PUT blob and answers with a
    /// version id, or BlobAlreadyExists when the blob name is in Existing and the client asked not to
    /// override it.
    /// </summary>
    internal class BlobStore : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public readonly string Root;
        public readonly List<string> Existing = new List<string>();
        public readonly Dictionary<string, long> Stored = new Dictionary<string, long>();

        public BlobStore()
        {
            // Binding port 0 picks a free port, which is released and then claimed by the
            // HttpListener prefix.
            var tcp = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            Root = $"http://127.0.0.1:{((IPEndPoint)tcp.LocalEndpoint).Port}/";
            tcp.Stop();
            _listener.Prefixes.Add(Root);
            _listener.Start();
            // The serve loop runs in the background until the listener stops.
            _ = Task.Run(ServeAsync);
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                // The blob name is the last path segment; for example, /c/r1 gives r1.
                var name = context.Request.Url.AbsolutePath.Split('/').Last();
                var body = new MemoryStream();
                await context.Request.InputStream.CopyToAsync(body);
                // The request body is read in full before either answer. A conflict needs both a
                // name in Existing and If-None-Match "*".
                if (Existing.Contains(name) && context.Request.Headers["If-None-Match"] == "*")
                {
                    context.Response.StatusCode = 409;
                    context.Response.Headers["x-ms-error-code"] = "BlobAlreadyExists";
                }
                else
                {
                    // Records the byte count under a lock, as the loop runs apart from the test
                    // thread.
                    lock (Stored) Stored[name] = body.Length;
                    context.Response.StatusCode = 201;
                    context.Response.Headers["ETag"] = "\"e\"";
                    // The version id "v-" plus the name is what appears as StorageId in the upload
                    // results.
                    context.Response.Headers["x-ms-version-id"] = "v-" + name;
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// Closing the listener ends the serve loop.
        /// </summary>
        public void Dispose() => _listener.Close();
    }
}
