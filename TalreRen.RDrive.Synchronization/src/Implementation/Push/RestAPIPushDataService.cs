/*
 * Sends one SyncPushDTO for a session to the server and returns the server's SyncPushResultDTO,
 * using a Refit client created on each call from the injected factory. The client interface
 * declares MessagePack for both the request body and the response through its Content-Type and
 * Accept headers.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.API;
using TalreRen.RDrive.Synchronization.Contract.Push;
using TalreRen.RDrive.Synchronization.Extension;
using CoreWebApi.Sync;
using System.Threading;

namespace TalreRen.RDrive.Synchronization.Implementation.Push
{
    /// <summary>
    /// Rest Api Implementation
    /// </summary>
    internal class RestAPIPushDataService : IPushDataService
    {
        private readonly IAPIServiceFactory _apiServiceProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="apiServiceProvider"></param>
        public RestAPIPushDataService(IAPIServiceFactory apiServiceProvider)
        {
            _ = apiServiceProvider.AssertNotNull(nameof(apiServiceProvider));

            _apiServiceProvider = apiServiceProvider;
        }

        /// <summary>
        /// Push Data and returns dto result
        /// </summary>
        /// <param name="project"></param>
        /// <param name="session"></param>
        /// <param name="syncPushDTO"></param>
        /// <param name="cancellationToken"></param>
        public async Task<SyncPushResultDTO> PushAsync(IProject project, ISynchronizationSession session, SyncPushDTO syncPushDTO, CancellationToken? cancellationToken = default)
        {
            _ = project.AssertNotNull(nameof(project));
            _ = session.AssertNotNull(nameof(session));
            _ = syncPushDTO.AssertNotNull(nameof(syncPushDTO));

            var apiService = _apiServiceProvider.Create<IPushRestAPI>();

            // A null token becomes CancellationToken.None. Refit deserializes the response body
            // into the result and throws for a non-success status instead of returning.
            return await apiService.PushDataAsync(project.Code, session.Id, syncPushDTO, cancellationToken ?? CancellationToken.None);
        }

        /// <summary>
        /// Rest API Push Api Client
        /// </summary>
        [Headers("Authorization: Bearer")]
        internal interface IPushRestAPI
        {
            /// <summary>
            /// projectCode and sessionId fill the route, and the DTO is sent as the request body.
            /// </summary>
            [Post("/api/{projectCode}/synchronization/{sessionId}/push-session")]
            [Headers("Accept: application/x-msgpack", "Content-Type: application/x-msgpack")]
            Task<SyncPushResultDTO> PushDataAsync(string projectCode, string sessionId, [Body] SyncPushDTO syncPushDTO, CancellationToken cancellationToken);
        }
    }
}
