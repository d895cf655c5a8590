/*
 * Applies a push result from the server to the local Realm: every entity that was pending upload
 * is marked synced with the server's synced date, then the returned locations, issues and
 * processes are converted and upserted. Both passes run in one ExecuteInRealmThreadAsync callback,
 * synced dates first. Each entity is handled in its own try block, so a failure is wrapped in a
 * FailedToUpdateDatabaseEntityException, appended to a shared list, and processing continues; the
 * caller gets that list rather than an exception. Referenced entities are looked up by id through
 * finder delegates that each nested updater builds over the same Realm.
 */
using Business.Contract.Exceptions.Synchronization;
using Business.Extension;
using Business.Implementation.Synchronization.Context;
using Common.Contract.Logger;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Business.Implementation.Synchronization
{
    /// <summary>
    /// Holds no state besides the logger; the exception list is local to each call, so one instance
    /// can handle many push results.
    /// </summary>
    internal class RealmSyncPushResultDTODataHandler : IRealmRemoteDataHandler<SyncPushResultDTO>
    {
        private readonly ILogger _logger;

        public RealmSyncPushResultDTODataHandler(ILogger logger)
        {
            logger.AssertNotNull(nameof(logger));
            _logger = logger;
        }

        public async Task<IEnumerable<SynchronizationMinorErrorException>> HandleAsync(IRealmSynchronizationContext context, SyncPushResultDTO data)
        {
            // The using block bounds the timed scope to the whole handling, including the awaited
            // realm work.
            using (_logger.Time($"Handling {nameof(SyncPushResultDTO)}", LogLevel.Debug))
            {
                // Collects per-entity failures from both passes; it is created per call, so
                // results of separate calls never mix.
                var exceptions = new List<SynchronizationMinorErrorException>();

                // The realm parameter is used only by the client-id pass, while synced dates are
                // written to the entity objects held by the context.
                await context.ExecuteInRealmThreadAsync((realm) =>
                {
                    // Runs before the client-id updates; the entities it touches come from the
                    // context's UnsyncedRealmEntities, not from the DTO.
                    UpdateSyncedRealmEntitiesSyncedDate(context, exceptions, data.SyncedDate);
                    UpdateRealmEntitiesClientId(realm, exceptions, data);
                }, false);

                return exceptions;
            }
        }

        /// <summary>
        /// Reflection covers every public property of UnsyncedRealmEntities that holds a sequence
        /// of ISynchronizable, without listing them. Properties of other types, or null ones, fail
        /// the as-cast and are skipped. A collection of a concrete entity class implementing
        /// ISynchronizable still matches through interface covariance.
        /// </summary>
        private void UpdateSyncedRealmEntitiesSyncedDate(IRealmSynchronizationContext realmSynchronizationContext, List<SynchronizationMinorErrorException> exceptions, DateTimeOffset syncedDateTime)
        {
            UnsyncedRealmEntities unsyncedRealmEntities = realmSynchronizationContext.UnsyncedRealmEntities;
            foreach (PropertyInfo propertyInfo in unsyncedRealmEntities.GetType().GetProperties())
            {
                var propValue = propertyInfo.GetValue(unsyncedRealmEntities) as IEnumerable<ISynchronizable>;
                if (propValue != null)
                {
                    foreach (ISynchronizable unsyncedEntity in propValue)
                    {
                        UpdateEntitySyncedDate(unsyncedEntity, exceptions, syncedDateTime);
                    }
                }
            }
        }

        /// <summary>
        /// Locations are written first; the issue and process updaters both look up RealmLocation
        /// by id through their finders.
        /// </summary>
        private void UpdateRealmEntitiesClientId(Realm realm, List<SynchronizationMinorErrorException> exceptions, SyncPushResultDTO syncPushResultDTO)
        {
            UpdateAllLocationsClientId(realm, exceptions, syncPushResultDTO);
            UpdateAllIssuesClientId(realm, exceptions, syncPushResultDTO);
            UpdateAllProcessesClientId(realm, exceptions, syncPushResultDTO);
        }
        /// <summary>
        /// One updater serves the whole loop and shares the exception list, so a failed location
        /// adds an entry and the loop moves on to the next.
        /// </summary>
        private void UpdateAllLocationsClientId(Realm realm, List<SynchronizationMinorErrorException> exceptions, SyncPushResultDTO syncPushResultDTO)
        {
            LocationClientIdTryUpdater locationUpdater = new LocationClientIdTryUpdater(realm, exceptions);
            foreach (SyncLocationDTO dtoLocation in syncPushResultDTO.Locations)
            {
                locationUpdater.UpdateLocation(dtoLocation);
            }
        }

        private void UpdateAllIssuesClientId(Realm realm, List<SynchronizationMinorErrorException> exceptions, SyncPushResultDTO syncPushResultDTO)
        {
            IssueClientIdTryUpdater issueUpdater = new IssueClientIdTryUpdater(realm, exceptions);
            foreach (SyncIssueDTO dtoIssue in syncPushResultDTO.Issues)
            {
                issueUpdater.UpdateIssue(dtoIssue);
            }
        }

        private void UpdateAllProcessesClientId(Realm realm, List<SynchronizationMinorErrorException> exceptions, SyncPushResultDTO syncPushResultDTO)
        {
            ProcessClientIdTryUpdater processUpdater = new ProcessClientIdTryUpdater(realm, exceptions);
            foreach (SyncProcessDTO dtoProcess in syncPushResultDTO.Processes)
            {
                processUpdater.UpdateProcess(dtoProcess);
            }
        }

        /// <summary>
        /// Clears NeedSync, always sets SyncedDate to the server's date, and fills ReceivedDate
        /// only when it is empty. Example: with ReceivedDate unset and a synced date T, both dates
        /// become T. With ReceivedDate already D, it stays D and only SyncedDate becomes T.
        /// </summary>
        private void UpdateEntitySyncedDate(ISynchronizable synchronizable, List<SynchronizationMinorErrorException> exceptions, DateTimeOffset syncedDateTime)
        {
            try
            {
                synchronizable.NeedSync = false;
                if (!synchronizable.ReceivedDate.HasValue)
                {
                    synchronizable.ReceivedDate = syncedDateTime;
                }

                synchronizable.SyncedDate = syncedDateTime;
            }
            catch(Exception e)
            {
                // Identifies the entity by runtime type name and Id so the collected error can be
                // traced to one record.
                string synchronizableTypeId = $"{synchronizable.GetType().Name} {{ Id = {((IRealmEntity)synchronizable).Id} }}";
                var exception = new FailedToUpdateDatabaseEntityException($"Failed to update synced date of {synchronizableTypeId}", e);
                exceptions.Add(exception);
            }
        }

        /// <summary>
        /// Converts a location DTO to a RealmLocation, resolving its drawing, user and team
        /// references by id, and upserts it; failures go to the shared exception list.
        /// </summary>
        private class LocationClientIdTryUpdater
        {
            private readonly Realm _realm;
            private readonly List<SynchronizationMinorErrorException> _exceptionCarrier;
            private readonly RealmEntityFinderFactory _realmEntityFinderFactory;

            public LocationClientIdTryUpdater(Realm realm, List<SynchronizationMinorErrorException> exceptionCarrier)
            {
                _realm = realm;
                _exceptionCarrier = exceptionCarrier;
                _realmEntityFinderFactory = new RealmEntityFinderFactory(_realm);
            }

            public void UpdateLocation(SyncLocationDTO dtoLocation)
            {
                try
                {
                    // Finders are requested afresh on each call; each is a closure over the same
                    // Realm, so no lookup result is kept between locations.
                    RealmLocation realmLocation = dtoLocation.ToDB(
                        _realmEntityFinderFactory.GetRealmEntityFinder<RealmDrawing>(),
                        _realmEntityFinderFactory.GetRealmEntityFinder<RealmUser>(),
                        _realmEntityFinderFactory.GetRealmEntityFinder<RealmTeam>());

                    // With update: true Realm replaces an existing object with the same primary
                    // key instead of throwing, so the server's version overwrites the local
                    // record.
                    _realm.Add(realmLocation, update: true);
                }
                catch (Exception e)
                {
                    // The null-conditional keeps message building from throwing when the DTO
                    // itself is null, so even that case is recorded rather than escaping the
                    // catch.
                    string realmLocationTypeId = $"Location {{ Id = {dtoLocation?.Id} }}";
                    var exception = new FailedToUpdateDatabaseEntityException($"Failed to update client id of {{ {realmLocationTypeId} }}", e);
                    _exceptionCarrier.Add(exception);
                }
            }
        }

        /// <summary>
        /// Follows the location updater's pattern, but builds its six finders once in the
        /// constructor and reuses them for every issue.
        /// </summary>
        private class IssueClientIdTryUpdater
        {
            private readonly Realm _realm;
            private readonly List<SynchronizationMinorErrorException> _exceptionCarrier;
            private readonly Func<string?, RealmDrawing?> _realmDrawingFinder;
            private readonly Func<string?, RealmLocation?> _realmLocationFinder;
            private readonly Func<string, RealmUser?> _realmUserFinder;
            private readonly Func<string?, RealmTeam?> _realmTeamFinder;
            private readonly Func<string, RealmIssueProfile?> _realmIssueProfileFinder;
            private readonly Func<string?, RealmIssueTemplate?> _realmIssueTemplateFinder;

            public IssueClientIdTryUpdater(Realm realm, List<SynchronizationMinorErrorException> exceptionCarrier)
            {
                _realm = realm;
                _exceptionCarrier = exceptionCarrier;
                RealmEntityFinderFactory realmEntityFinderFactory = new RealmEntityFinderFactory(_realm);
                _realmDrawingFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmDrawing>();
                _realmLocationFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmLocation>();
                _realmUserFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmUser>();
                _realmTeamFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmTeam>();
                _realmIssueProfileFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmIssueProfile>();
                _realmIssueTemplateFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmIssueTemplate>();
            }

            public void UpdateIssue(SyncIssueDTO dtoIssue)
            {
                try
                {
                    RealmIssue realmIssue = dtoIssue.ToDB(_realmDrawingFinder, _realmLocationFinder,
                        _realmUserFinder, _realmTeamFinder, _realmIssueProfileFinder, _realmIssueTemplateFinder);
                    // Upserts by primary key, as for locations.
                    _realm.Add(realmIssue, update: true);
                }
                catch (Exception e)
                {
                    string realmIssueTypeId = $"Issue {{ Id = {dtoIssue?.Id} }}";
                    var exception = new FailedToUpdateDatabaseEntityException($"Failed to update client id of {{ {realmIssueTypeId} }}", e);
                    _exceptionCarrier.Add(exception);
                }
            }
        }

        /// <summary>
        /// Builds five finders once; ToDB here takes location, template, profile, user and team in
        /// that order, unlike the issue conversion.
        /// </summary>
        private class ProcessClientIdTryUpdater
        {
            private readonly Realm _realm;
            private readonly List<SynchronizationMinorErrorException> _exceptionCarrier;
            private readonly Func<string?, RealmLocation?> _realmLocationFinder;
            private readonly Func<string, RealmUser?> _realmUserFinder;
            private readonly Func<string?, RealmTeam?> _realmTeamFinder;
            private readonly Func<string, RealmProcessProfile?> _realmProcessProfileFinder;
            private readonly Func<string?, RealmProcessTemplate?> _realmProcessTemplateFinder;

            public ProcessClientIdTryUpdater(Realm realm, List<SynchronizationMinorErrorException> exceptionCarrier)
            {
                _realm = realm;
                _exceptionCarrier = exceptionCarrier;
                RealmEntityFinderFactory realmEntityFinderFactory = new RealmEntityFinderFactory(_realm);
                _realmLocationFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmLocation>();
                _realmUserFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmUser>();
                _realmTeamFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmTeam>();
                _realmProcessProfileFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmProcessProfile>();
                _realmProcessTemplateFinder = realmEntityFinderFactory.GetRealmEntityFinder<RealmProcessTemplate>();
            }

            public void UpdateProcess(SyncProcessDTO dtoProcess)
            {
                try
                {
                    RealmProcess realmProcess = dtoProcess.ToDB(_realmLocationFinder, _realmProcessTemplateFinder,
                        _realmProcessProfileFinder, _realmUserFinder, _realmTeamFinder);
                    _realm.Add(realmProcess, update: true);
                }
                catch (Exception e)
                {
                    string realmProcessTypeId = $"Process {{ Id = {dtoProcess?.Id} }}";
                    var exception = new FailedToUpdateDatabaseEntityException($"Failed to update client id of {{ {realmProcessTypeId} }}", e);
                    _exceptionCarrier.Add(exception);
                }
            }
        }

        /// <summary>
        /// Produces lookup delegates bound to one Realm; unlike RealmResolver it holds no cache, so
        /// each call of a returned delegate queries the Realm again.
        /// </summary>
        private class RealmEntityFinderFactory
        {
            private readonly Realm _realm;

            public RealmEntityFinderFactory(Realm realm)
            {
                _realm = realm;
            }

            public Func<string, TRealmEntity> GetRealmEntityFinder<TRealmEntity>() where TRealmEntity : class, IRealmObject
                => (id) => _realm.Get<TRealmEntity>(id);
        }
    }
}
