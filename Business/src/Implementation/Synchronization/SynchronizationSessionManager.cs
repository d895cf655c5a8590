/*
 * Records synchronization sessions and their attempts in the project metadata realm, and lets an
 * unsuccessful session be resumed. Creating a session stores it together with a first attempt
 * whose Id follows the newest stored attempt. Completion flags the newest attempt of that session
 * in its metadata. Resuming looks at the newest attempt overall and, if it has not succeeded, adds
 * a further attempt and rebuilds the session from stored data. Created and resumed sessions both
 * pass their id to the context's synchronization handle. Metadata is gathered by the business
 * delegate, and session metadata is stored as JSON through the nested wrapper.
 */
namespace Business.Implementation.Synchronization
{
    using Business.Context.Project;
    using Business.Delegate;
    using Business.Extension.ProjectMetadata;
    using Business.Implementation.Synchronization.Context;
    using Common.Contract.Logger;
    using Common.Extension;
    using global::Data.RealmDatabase.Model.Synchronization;
    using global::Data.RealmDatabase.Extension;
    using Newtonsoft.Json;
    using TalreRen.RDrive.Synchronization.Contract;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// <see cref="ISynchronizationSessionManager"/>
    /// </summary>
    internal class SynchronizationSessionManager : ISynchronizationSessionManager
    {
        private readonly ILogger _logger;
        private readonly IBusinessSynchronizationSessionManagerDelegate _businessSynchronizationSessionManagerDelegate;
        /// <summary>
        /// Supplies both the project context, whose metadata realm stores sessions and attempts,
        /// and the handle that receives the current session id.
        /// </summary>
        private readonly IRealmSynchronizationContext _realmSynchronizationContext;


        /// <summary>
        /// Constructor
        /// </summary>
        public SynchronizationSessionManager(
            ILogger logger,
            IBusinessSynchronizationSessionManagerDelegate businessSynchronizationSessionManagerDelegate,
            IRealmSynchronizationContext realmSynchronizationContext)
        {
            logger.AssertNotNull(nameof(logger));
            businessSynchronizationSessionManagerDelegate.AssertNotNull(nameof(businessSynchronizationSessionManagerDelegate));
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));

            _logger = logger;
            _businessSynchronizationSessionManagerDelegate = businessSynchronizationSessionManagerDelegate;
            _realmSynchronizationContext = realmSynchronizationContext;
        }


        /// <summary>
        /// <see cref="ISynchronizationSessionManager.OnSynchronizationSessionComplete"/>
        /// </summary>
        public void OnSynchronizationSessionComplete(ISynchronizationSession session)
        {
            _logger.Info($"Sync session {session.Id} completed!");
            this
                ._realmSynchronizationContext
                .GetProjectContext()
                .ProjectMetaDataRealmService
                .ExecuteInRealmThread(realm =>
                {
                    // Only this session's attempts are considered, and the one with the highest Id
                    // is the one that gets flagged.
                    RealmSynchronizationSessionAttempt attempt = GetLastAttempt(realm, session.Id);
                    realm.Write(() =>
                    {
                        attempt.SetMetadataProperty("synchronizationWithServerComplete", true);
                        realm.Add(attempt, true);
                    });
                });
        }


        /// <summary>
        /// <see cref="ISynchronizationSessionManager.OnSynchronizationSessionCreated"/>
        /// </summary>
        public void OnSynchronizationSessionCreated(ISynchronizationSession session)
        {
            _logger.Info($"Sync session {session.Id} created!");
            IProjectContext projectContext = this
                ._realmSynchronizationContext
                .GetProjectContext();
            // The delegate's task is waited on synchronously because this method returns void. The
            // metadata is gathered before entering the realm thread, so the callback itself does
            // no asynchronous work.
            IDictionary<string, object> attemptMetaData =
                _businessSynchronizationSessionManagerDelegate
                    .CollectSynchronizationSessionAttemptMetaDataAsync(session.Id)
                    .ConfigureAwait(false)
                    .GetAwaiter()
                    .GetResult();
            projectContext
                .ProjectMetaDataRealmService
                .ExecuteInRealmThread(realm =>
                {
                    // The newest attempt across all sessions is used, so attempt Ids keep growing
                    // across sessions instead of restarting. Example: if the highest stored
                    // attempt Id is 4, this session's first attempt gets Id 5, and with no
                    // attempts at all it gets 1.
                    RealmSynchronizationSessionAttempt lastAttempt = GetLastAttempt(realm);
                    realm.Write(() =>
                    {
                        RealmSynchronizationSession realmSessiion = new RealmSynchronizationSession
                        {
                            Id = session.Id,
                            InstallationId = session.InstallationId,
                            CreatedDate = DateTimeOffset.Now,
                            MetaData = SynchronizationSessionMetaDataJsonWrapper.From(session.MetaData)
                                .ToJsonString()
                        };
                        // Both adds use update false, so the session and its attempt are inserted
                        // as new objects rather than overwriting stored ones.
                        realm.Add(realmSessiion, false);
                        realm.Add(CreateNewAttempt(realmSessiion, lastAttempt, attemptMetaData), false);
                    });
                });
            // The handle receives the session id only after the session and attempt have been
            // written.
            _realmSynchronizationContext.SynchronizationHandle.SetSynchronizationSesssionId(session.Id);
        }


        /// <summary>
        /// <see cref="ISynchronizationSessionManager.TryGetLastUnsucessfulSession"/>
        /// </summary>
        public bool TryGetLastUnsucessfulSession(out ISynchronizationSession session)
        {
            IProjectContext projectContext = this
                ._realmSynchronizationContext
                .GetProjectContext();
            // The attempt is read inside the realm-thread callback, and the result of Clone is
            // what the code below uses, including its Session.
            RealmSynchronizationSessionAttempt lastAttempt = projectContext
                .ProjectMetaDataRealmService
                .ExecuteInRealmThread(realm => GetLastAttempt(realm).Clone());
            // A null result, meaning no attempts exist, counts the same as a succeeded last
            // attempt: nothing is resumed and session is set to null.
            if (lastAttempt?.Succeeded ?? true)
            {
                _logger.Debug("No sync session to resume");
                session = null;
                return false;
            }
            IDictionary<string, object> attemptMetaData =
                _businessSynchronizationSessionManagerDelegate
                    .CollectSynchronizationSessionAttemptMetaDataAsync(lastAttempt.SessionId)
                    .ConfigureAwait(false)
                    .GetAwaiter()
                    .GetResult();
            projectContext
                .ProjectMetaDataRealmService
                .ExecuteInRealmThread(realm =>
                {
                    realm.Write(() =>
                    {
                        // The session is looked up again in this realm by Id, and lastAttempt only
                        // sets the Id base. For example, resuming after attempt 3 adds attempt 4.
                        realm.Add(CreateNewAttempt(realm.Find<RealmSynchronizationSession>(lastAttempt.SessionId), lastAttempt, attemptMetaData), false);
                    });
                });
            
            // The returned session is rebuilt from stored data, with MetaData parsed back from the
            // JSON string saved when the session was created.
            session = new SynchronizationSession
            {
                Id = lastAttempt.SessionId,
                InstallationId = lastAttempt.Session.InstallationId,
                MetaData = SynchronizationSessionMetaDataJsonWrapper
                    .From(lastAttempt.Session.MetaData)
            };
            _realmSynchronizationContext.SynchronizationHandle.SetSynchronizationSesssionId(session.Id);
            _logger.Info($"Resuming sync session {session.Id}");
            return true;
        }


        /// <summary>
        /// <see cref="ISynchronizationSessionManager.CollectClientMetaDataAsync"/>
        /// </summary>
        public Task<IDictionary<string, object>> CollectClientMetaDataAsync()
        {
            return _businessSynchronizationSessionManagerDelegate.CollectSynchronizationSessionMetaDataAsync();
        }


        /// <summary>
        /// Builds an attempt that has not yet succeeded and has no end date. Its Id is one more
        /// than lastAttempt's, or 1 when lastAttempt is null. The caller must add it inside a write
        /// transaction.
        /// </summary>
        private RealmSynchronizationSessionAttempt CreateNewAttempt(RealmSynchronizationSession synchronizationSession, RealmSynchronizationSessionAttempt lastAttempt, IDictionary<string, object> synchronizationAttemptMetaData)
        {
            RealmSynchronizationSessionAttempt attempt = new RealmSynchronizationSessionAttempt
            {
                Id = (lastAttempt?.Id ?? 0) + 1,
                SessionId = synchronizationSession.Id,
                Session = synchronizationSession,
                SynchronizationStartDate = DateTimeOffset.Now,
                SynchronizationEndDate = null,
                Succeeded = false
            };
            attempt.SetMetadataDictionary(synchronizationAttemptMetaData);
            return attempt;
        }


        /// <summary>
        /// Returns the attempt with the largest Id, limited to one session when sessionId is
        /// non-empty. A null or empty sessionId means all sessions are searched, and the result is
        /// null when none match.
        /// </summary>
        private static RealmSynchronizationSessionAttempt GetLastAttempt(Realms.Realm realm, string sessionId = null)
        {
            IQueryable<RealmSynchronizationSessionAttempt> attempts = realm.All<RealmSynchronizationSessionAttempt>();
            if (!string.IsNullOrEmpty(sessionId))
            {
                attempts = attempts.Where(a => a.SessionId == sessionId);
            }
            // The query is materialized with ToList before ordering, so the sort by Id runs in
            // memory.
            return attempts
                .ToList()
                .OrderByDescending(a => a.Id)
                .FirstOrDefault();
        }


        private class SynchronizationSession : ISynchronizationSession
        {
            public string Id { get; set; }
            public string InstallationId { get; set; }
            public ISynchronizationSessionMetaData MetaData { get; set; }
        }

        /// <summary>
        /// The JSON shape stored in the session's MetaData string, with keys clientMeta and
        /// serverMeta.
        /// </summary>
        private class SynchronizationSessionMetaDataJsonWrapper : ISynchronizationSessionMetaData
        {
            [JsonProperty("clientMeta")]
            public IDictionary<string, object> ClientMetaData { get; private set; }

            [JsonProperty("serverMeta")]
            public IDictionary<string, object> ServerMetaData { get; private set; }

            public string ToJsonString()
            {
                return JsonConvert.SerializeObject(this);
            }

            /// <summary>
            /// Null metadata, or either null part, becomes an empty dictionary, so the serialized
            /// JSON always carries both keys.
            /// </summary>
            public static SynchronizationSessionMetaDataJsonWrapper From(ISynchronizationSessionMetaData metaData)
            {
                return new SynchronizationSessionMetaDataJsonWrapper
                {
                    ClientMetaData = metaData?.ClientMetaData ?? new Dictionary<string, object>(),
                    ServerMetaData = metaData?.ServerMetaData ?? new Dictionary<string, object>()
                };
            }

            /// <summary>
            /// Any exception during deserialization yields a wrapper with two empty dictionaries
            /// instead of propagating to the caller.
            /// </summary>
            public static SynchronizationSessionMetaDataJsonWrapper From(string metaData)
            {
                try
                {
                    return JsonConvert.DeserializeObject<SynchronizationSessionMetaDataJsonWrapper>(metaData);
                }
                catch
                {
                    return new SynchronizationSessionMetaDataJsonWrapper
                    {
                        ClientMetaData = new Dictionary<string, object>(),
                        ServerMetaData = new Dictionary<string, object>()
                    };
                }
            }

        }
    }
}
