/*
 * Creates a synchronization session on the server over a Refit-defined REST interface obtained
 * from the API service factory. The request body carries the installation id and the caller's
 * client metadata. The response is deserialized into mapper classes that also implement the
 * session contracts, so it is returned without copying.
 */
using Refit;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.API;
using TalreRen.RDrive.Synchronization.Contract.Session;
using TalreRen.RDrive.Synchronization.Extension;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Implementation.Session
{
    /// <summary>
    /// Concrete implementation for a synchronization session service 
    /// via rest api.
    /// </summary>
    internal class RestAPISynchronizationSessionService : ISynchronizationSessionService
    {

        #region Private Fields

        /// <summary>
        /// Used to create a fresh ISynchronizationSessionRestAPI client on every call.
        /// </summary>
        private readonly IAPIServiceFactory _apiServiceProvider;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="RestAPISynchronizationSessionService"/> class.
        /// </summary>
        /// <param name="apiServiceProvider">The api factory to create api services.</param> 
        public RestAPISynchronizationSessionService(IAPIServiceFactory apiServiceProvider)
        {
            apiServiceProvider.AssertNotNull(nameof(apiServiceProvider));
            _apiServiceProvider = apiServiceProvider;
        }

        #endregion

        #region ISynchronizationSessionService implementation

        /// <summary>
        /// A null cancellation token is replaced by CancellationToken.None, so omitting it means
        /// the request cannot be cancelled.
        /// </summary>
        public async Task<ISynchronizationSession> CreateSynchronizationSessionAsync(
            IProject project,
            IInstallation installation,
            IDictionary<string, object> clientMetaData = null,
            CancellationToken? cancellationToken = null)
        {
            project.AssertNotNull(nameof(project));
            installation.AssertNotNull(nameof(installation));
            var api = _apiServiceProvider.Create<ISynchronizationSessionRestAPI>();
            // Only ClientMetaData is set on the outgoing metadata; ServerMetaData stays null in
            // the request.
            return await api.CreateSynchronizationSessionAsync(project.Code, new InstallationJsonMapper { InstallationId = installation.Id, SessionMetaData = new MetaDataJsonMapper { ClientMetaData = clientMetaData } }, cancellationToken ?? CancellationToken.None);
        }
        #endregion

        /// <summary>
        /// The Refit response type; Id, InstallationId and sessionMetaData come straight from the
        /// server's JSON.
        /// </summary>
        internal class SynchronizationSessionJsonMapper : ISynchronizationSession
        {
            [JsonPropertyName("id")]
            public string Id { get; set; }

            [JsonPropertyName("installationId")]
            public string InstallationId { get; set; }

            [JsonPropertyName("sessionMetaData")]
            public MetaDataJsonMapper JsonMetaData { get; set; }

            /// <summary>
            /// Ignored by JSON so the metadata is read only once, under "sessionMetaData"; this
            /// property just exposes that same object through the interface.
            /// </summary>
            [JsonIgnore]
            public ISynchronizationSessionMetaData MetaData => JsonMetaData;
        }

        internal class InstallationJsonMapper
        {
            [JsonPropertyName("installationId")]
            public string InstallationId { get; set; }

            /// <summary>
            /// The request sends metadata under "meta", while the response returns it under
            /// "sessionMetaData".
            /// </summary>
            [JsonPropertyName("meta")]
            public MetaDataJsonMapper SessionMetaData { get; set; }
        }

        internal class MetaDataJsonMapper : ISynchronizationSessionMetaData
        {
            [JsonPropertyName("clientMeta")]
            public IDictionary<string, object> ClientMetaData { get; set; }

            /// <summary>
            /// Not filled by the client, so it is only populated when deserialized from a server
            /// response.
            /// </summary>
            [JsonPropertyName("serverMeta")]
            public IDictionary<string, object> ServerMetaData { get; set; }
        }

        [Headers("Authorization: Bearer")]
        internal interface ISynchronizationSessionRestAPI
        {
            /// <summary>
            /// Refit fills {projectCode} from the parameter of the same name and sends
            /// installationWrapper as the JSON body.
            /// </summary>
            [Post("/api/{projectCode}/synchronization/sessions")]
            Task<SynchronizationSessionJsonMapper> CreateSynchronizationSessionAsync(string projectCode, [Body] InstallationJsonMapper installationWrapper, CancellationToken cancellationToken);
        }
    }
}
