/*
 * Applies a server's sync-pull removal list to the local Realm database by deleting every listed
 * entity, one id at a time. HandleAsync reads each id collection off the SyncPullRemoveDTO through
 * reflection. It matches each property name against a table that pairs the name with a typed
 * remover and a priority, and walks that table in ascending priority, so drawing sets go first and
 * dashboards last. All the removal work runs inside a single delegate handed to the
 * synchronization context's realm thread. A failed removal is wrapped as
 * FailedToRemoveDatabaseEntityException, collected and returned, so one bad id does not stop the
 * rest.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Exceptions.Synchronization;
using Business.Implementation.Synchronization.Context;
using Business.Extension;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Remover;
using Realms;
using Data.RealmDatabase.Model.Dashboard;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Form;
using CoreWebApi.Sync;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace Business.Implementation.Synchronization
{
    /// <summary>
    /// Holds one injected remover per removable entity kind, and each of the 29 removers feeds
    /// exactly one entry of the priority table. Adding a new kind means adding a field, a
    /// constructor parameter, a null check, an assignment and a table entry.
    /// </summary>
    internal class RealmSyncPullRemoveDTODataHandler : IRealmRemoteDataHandler<SyncPullRemoveDTO>
    {
        /// <summary>
        /// Used only to time HandleAsync at Debug level.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// The removers are stored as closed generic interfaces so that each table lambda can pass
        /// its remover to RemoveRealmEntityAndAssociatedResource with the matching type argument.
        /// Dashboards, at priority 29, is the last kind removed.
        /// </summary>
        private readonly IRealmObjectRemover<RealmDashboard> _realmDashboardRemover;
        private readonly IRealmObjectRemover<RealmDrawingSet> _realmDrawingSetRemover;
        private readonly IRealmObjectRemover<RealmDrawing> _realmDrawingRemover;
        private readonly IRealmObjectRemover<RealmLocation> _realmLocationRemover;
        private readonly IRealmObjectRemover<RealmDrillDown> _realmDrillDownRemover;
        private readonly IRealmObjectRemover<RealmIssue> _realmIssueRemover;
        private readonly IRealmObjectRemover<RealmIssueProfile> _realmIssueProfileRemover;
        private readonly IRealmObjectRemover<RealmIssueProfileTag> _realmIssueProfileTagRemover;
        private readonly IRealmObjectRemover<RealmProcess> _realmProcessRemover;
        private readonly IRealmObjectRemover<RealmProcessUserParticipant> _realmProcessUserParticipantRemover;
        private readonly IRealmObjectRemover<RealmProcessTeamParticipant> _realmProcessTeamParticipantRemover;
        private readonly IRealmObjectRemover<RealmForm> _realmFormRemover;
        private readonly IRealmObjectRemover<RealmFormSubscriber> _realmFormSubscriberRemover;
        private readonly IRealmObjectRemover<RealmFormTeamParticipant> _realmFormTeamParticipantRemover;
        private readonly IRealmObjectRemover<RealmInaccessibleFormPercentageComplete> _realmInaccessibleFormPercentageCompleteRemover;
        private readonly IRealmObjectRemover<RealmFormUserParticipant> _realmFormUserParticipantRemover;
        private readonly IRealmObjectRemover<RealmIssueSubscriber> _realmIssueSubscriberRemover;
        private readonly IRealmObjectRemover<RealmIssueUserParticipant> _realmIssueUserParticipantRemover;
        private readonly IRealmObjectRemover<RealmIssueTeamParticipant> _realmIssueTeamParticipantRemover;
        private readonly IRealmObjectRemover<RealmLocationTag> _realmLocationTagRemover;
        private readonly IRealmObjectRemover<RealmDrawingTag> _realmDrawingTagRemover;
        private readonly IRealmObjectRemover<RealmFormProfile> _realmFormProfileRemover;
        private readonly IRealmObjectRemover<RealmProcessProfile> _realmProcessProfileRemover;
        private readonly IRealmObjectRemover<RealmProcessProfileTag> _realmProcessProfileTagRemover;
        private readonly IRealmObjectRemover<RealmTeam> _realmTeamRemover;
        private readonly IRealmObjectRemover<RealmTeamUser> _realmTeamUserRemover;
        private readonly IRealmObjectRemover<RealmTeamTag> _realmTeamTagRemover;
        private readonly IRealmObjectRemover<RealmDocument> _realmDocumentRemover;
        private readonly IRealmObjectRemover<RealmBundle> _realmBundleRemover;

        /// <summary>
        /// Parameter order here differs from both the field order and the removal priority. Only
        /// the table in GetDtoEntityTypeToRealmEntityRemoverWithPriortityMappingDictionary decides
        /// removal order, so reordering these parameters does not change it.
        /// </summary>
        public RealmSyncPullRemoveDTODataHandler(ILogger logger,
            IRealmObjectRemover<RealmDashboard> realmDashboardRemover,
            IRealmObjectRemover<RealmDrawingSet> realmDrawingSetRemover,
            IRealmObjectRemover<RealmDrawing> realmDrawingRemover,
            IRealmObjectRemover<RealmLocation> realmLocationRemover,
            IRealmObjectRemover<RealmDrillDown> realmDrillDownRemover,
            IRealmObjectRemover<RealmIssue> realmIssueRemover,
            IRealmObjectRemover<RealmIssueProfile> realmIssueProfileRemover,
            IRealmObjectRemover<RealmIssueProfileTag> realmIssueProfileTagRemover,
            IRealmObjectRemover<RealmDocument> realmDocumentRemover,
            IRealmObjectRemover<RealmBundle> realmBundleRemover,
            IRealmObjectRemover<RealmProcess> realmProcessRemover,
            IRealmObjectRemover<RealmProcessUserParticipant> realmProcessUserParticipantRemover,
            IRealmObjectRemover<RealmProcessTeamParticipant> realmProcessTeamParticipantRemover,
            IRealmObjectRemover<RealmForm> realmFormRemover,
            IRealmObjectRemover<RealmFormSubscriber> realmFormSubscriberRemover,
            IRealmObjectRemover<RealmFormUserParticipant> realmFormUserParticipantRemover,
            IRealmObjectRemover<RealmFormTeamParticipant> realmFormTeamParticipantRemover,
            IRealmObjectRemover<RealmInaccessibleFormPercentageComplete> realmInaccessibleFormPercentageCompleteRemover, 
            IRealmObjectRemover<RealmIssueSubscriber> realmIssueSubscriberRemover, 
            IRealmObjectRemover<RealmIssueUserParticipant> realmIssueUserParticipantRemover, 
            IRealmObjectRemover<RealmIssueTeamParticipant> realmIssueTeamParticipantRemover,
            IRealmObjectRemover<RealmLocationTag> realmLocationTagRemover,
            IRealmObjectRemover<RealmDrawingTag> realmDrawingTagRemover,
            IRealmObjectRemover<RealmFormProfile> realmFormProfileRemover,
            IRealmObjectRemover<RealmProcessProfile> realmProcessProfileRemover,
            IRealmObjectRemover<RealmProcessProfileTag> realmProcessProfileTagRemover,
            IRealmObjectRemover<RealmTeam> realmTeamRemover,
            IRealmObjectRemover<RealmTeamUser> realmTeamUserRemover,
            IRealmObjectRemover<RealmTeamTag> realmTeamTagRemover)
        {
            // Every dependency is passed through AssertNotNull before any field is set, so all
            // inputs are checked first. A new remover needs its own check here as well as its
            // assignment below.
            logger.AssertNotNull(nameof(logger));
            realmDashboardRemover.AssertNotNull(nameof(realmDashboardRemover));
            realmDrawingSetRemover.AssertNotNull(nameof(realmDrawingSetRemover));
            realmDrawingRemover.AssertNotNull(nameof(realmDrawingRemover));
            realmLocationRemover.AssertNotNull(nameof(realmLocationRemover));
            realmDrillDownRemover.AssertNotNull(nameof(realmDrillDownRemover));
            realmIssueRemover.AssertNotNull(nameof(realmIssueRemover));
            realmIssueProfileRemover.AssertNotNull(nameof(realmIssueProfileRemover));
            realmIssueProfileTagRemover.AssertNotNull(nameof(realmIssueProfileTagRemover));
            realmProcessRemover.AssertNotNull(nameof(realmProcessRemover));
            realmProcessUserParticipantRemover.AssertNotNull(nameof(realmProcessUserParticipantRemover));
            realmProcessTeamParticipantRemover.AssertNotNull(nameof(realmProcessTeamParticipantRemover));
            realmFormRemover.AssertNotNull(nameof(realmFormRemover));
            realmFormSubscriberRemover.AssertNotNull(nameof(realmFormSubscriberRemover));
            realmFormTeamParticipantRemover.AssertNotNull(nameof(realmFormTeamParticipantRemover));
            realmFormUserParticipantRemover.AssertNotNull(nameof(realmFormUserParticipantRemover));
            realmInaccessibleFormPercentageCompleteRemover.AssertNotNull(nameof(realmInaccessibleFormPercentageCompleteRemover));
            realmIssueSubscriberRemover.AssertNotNull(nameof(realmIssueSubscriberRemover));
            realmIssueUserParticipantRemover.AssertNotNull(nameof(realmIssueUserParticipantRemover));
            realmIssueTeamParticipantRemover.AssertNotNull(nameof(realmIssueTeamParticipantRemover));
            realmLocationTagRemover.AssertNotNull(nameof(realmLocationTagRemover));
            realmDrawingTagRemover.AssertNotNull(nameof(realmDrawingTagRemover));
            realmFormProfileRemover.AssertNotNull(nameof(realmFormProfileRemover));
            realmProcessProfileRemover.AssertNotNull(nameof(realmProcessProfileRemover));
            realmProcessProfileTagRemover.AssertNotNull(nameof(realmProcessProfileTagRemover));
            realmTeamRemover.AssertNotNull(nameof(realmTeamRemover));
            realmTeamUserRemover.AssertNotNull(nameof(realmTeamUserRemover));
            realmDocumentRemover.AssertNotNull(nameof(realmDocumentRemover));
            realmBundleRemover.AssertNotNull(nameof(realmBundleRemover));
            realmTeamTagRemover.AssertNotNull(nameof(realmTeamTagRemover));

            // Assignments mirror the checks one for one. A readonly remover field left unassigned
            // would stay null. Its table lambda would then throw inside the try of
            // RemoveRealmEntityAndAssociatedResource, and that would surface as one collected
            // error per id of that kind.
            _logger = logger;
            _realmDashboardRemover = realmDashboardRemover;
            _realmDrawingSetRemover = realmDrawingSetRemover;
            _realmDrawingRemover = realmDrawingRemover;
            _realmLocationRemover = realmLocationRemover;
            _realmDrillDownRemover = realmDrillDownRemover;
            _realmIssueRemover = realmIssueRemover;
            _realmIssueProfileRemover = realmIssueProfileRemover;
            _realmIssueProfileTagRemover = realmIssueProfileTagRemover;
            _realmProcessRemover = realmProcessRemover;
            _realmProcessUserParticipantRemover = realmProcessUserParticipantRemover;
            _realmProcessTeamParticipantRemover = realmProcessTeamParticipantRemover;
            _realmFormRemover = realmFormRemover;
            _realmFormSubscriberRemover = realmFormSubscriberRemover;
            _realmFormTeamParticipantRemover = realmFormTeamParticipantRemover;
            _realmInaccessibleFormPercentageCompleteRemover = realmInaccessibleFormPercentageCompleteRemover;
            _realmFormUserParticipantRemover = realmFormUserParticipantRemover;
            _realmIssueSubscriberRemover = realmIssueSubscriberRemover;
            _realmIssueUserParticipantRemover = realmIssueUserParticipantRemover;
            _realmIssueTeamParticipantRemover = realmIssueTeamParticipantRemover;
            _realmLocationTagRemover = realmLocationTagRemover;
            _realmDrawingTagRemover = realmDrawingTagRemover;
            _realmFormProfileRemover = realmFormProfileRemover;
            _realmProcessProfileRemover = realmProcessProfileRemover;
            _realmProcessProfileTagRemover = realmProcessProfileTagRemover;
            _realmTeamRemover = realmTeamRemover;
            _realmTeamUserRemover = realmTeamUserRemover;
            _realmTeamTagRemover = realmTeamTagRemover;
            _realmDocumentRemover = realmDocumentRemover;
            _realmBundleRemover = realmBundleRemover;
        }

        /// <summary>
        /// Returns the collected minor errors rather than throwing them; an empty list means no
        /// per-id removal failed. Exceptions raised outside the per-id call are not caught here and
        /// escape to the caller. One example is a table key that has no matching DTO property.
        /// </summary>
        public async Task<IEnumerable<SynchronizationMinorErrorException>> HandleAsync(IRealmSynchronizationContext context, SyncPullRemoveDTO data)
        {
            // The timing scope wraps the whole await, so the logged duration includes waiting for
            // the realm thread as well as the removals themselves.
            using (_logger.Time($"Handling {nameof(SyncPullRemoveDTO)}", LogLevel.Debug))
            {
                // The list is created outside the delegate and filled inside it. It is read only
                // after the await completes, so the caller receives it once the delegate has
                // finished.
                var exceptions = new List<SynchronizationMinorErrorException>();
                // The delegate receives the Realm instance that every remover lambda works on; the
                // false argument is passed through unchanged.
                await context.ExecuteInRealmThreadAsync(realm =>
                {
                    // Maps each public property name of the DTO's runtime type to its
                    // PropertyInfo, so the table's nameof keys can find each id collection by
                    // name. DTO properties that have no table entry are never read.
                    var dtoEntityTypeToDtoEntityIdsCollectionPropertyGetterDictionary = data.GetType().GetProperties().ToDictionary(p => p.Name, p => p);
                    // The table is built fresh on each call, and its lambdas close over this
                    // instance's removers.
                    var dtoEntityTypeToRealmEntityRemoverWithPriortityMappingDictionary = GetDtoEntityTypeToRealmEntityRemoverWithPriortityMappingDictionary();

                    //We need to remove the entities based on the priority mapping, otherwise our local data will fall into an
                    //inconsistent state. Every time we remove an entity, Realm.Remove() will nullify any references
                    //any other entities is holding of the removed entity. Ex, if Form has a Location property, and if
                    //Location gets removed, Form's location will be set to null. Even if that was fetched from sync/pull,
                    //it will be made null, and locally the item will be given the incorrect data. We can avoid all this by
                    //removing entities based on the priority mapping order.

                    foreach (var kvp in dtoEntityTypeToRealmEntityRemoverWithPriortityMappingDictionary.OrderBy(kvp => kvp.Value.Priority))
                    {
                        // The key is a DTO property name such as "Drawings". It is used to look up
                        // the id collection, while the paired lambda already fixes the entity type
                        // and remover.
                        var dtoEntityType = kvp.Key;

                        // Reads the property named by the key from data; its value must be an
                        // IEnumerable<string> of ids. For anything else, including null, the as
                        // cast yields null and the foreach throws. Example: if Issues holds "a"
                        // and "b" and IssueProfiles holds "c", the Issue lambda runs for "a" and
                        // then "b" (priority 5) before the IssueProfile lambda runs for "c"
                        // (priority 6).
                        foreach (var dtoEntityId in dtoEntityTypeToDtoEntityIdsCollectionPropertyGetterDictionary[dtoEntityType].GetValue(data) as IEnumerable<string>)
                        {
                            // The try is scoped to a single id, so a failure is recorded and the
                            // loop moves on to the next id and then the next kind.
                            try
                            {
                                // Invokes the table lambda, which forwards to
                                // RemoveRealmEntityAndAssociatedResource with the matching entity
                                // type and remover.
                                kvp.Value.Remover(realm, dtoEntityId);
                            }
                            catch (FailedToRemoveDatabaseEntityException e)
                            {
                                // Only the wrapper type is caught, and
                                // RemoveRealmEntityAndAssociatedResource converts every failure of
                                // the lookup or removal into it. The list's element type means it
                                // is stored as a SynchronizationMinorErrorException.
                                exceptions.Add(e);
                            }
                        }
                    }

                }, false);

                // Returned after the realm-thread work completes; leaving the using block then
                // disposes the timer.
                return exceptions;
            }
        }

        /// <summary>
        /// Returns a map from property name to a pair of remover lambda and priority. Priorities
        /// run from 1 to 29 with no repeats, so ordering by Priority gives one fixed sequence. That
        /// sequence runs from drawing sets, drawings, locations and drill-downs, through issues,
        /// documents, bundles, processes, forms, participants, subscribers, tags, profiles and
        /// teams, to inaccessible form percentages and finally dashboards.
        /// </summary>
        private IDictionary<string, (Action<Realm, string> Remover, int Priority)> GetDtoEntityTypeToRealmEntityRemoverWithPriortityMappingDictionary()
        {
            // Keys use nameof, so each one names a real SyncPullRemoveDTO property at compile
            // time. A duplicate key would make the collection initializer throw while the
            // dictionary is built. Choose a new kind's priority relative to the kinds that hold
            // references to it, following the ordering reason given in HandleAsync.
            return new Dictionary<string, (Action<Realm, string> Remover, int Priority)>
            {
                { nameof(SyncPullRemoveDTO.DrawingSets), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmDrawingSet>(realm, _realmDrawingSetRemover, id), 1) },
                { nameof(SyncPullRemoveDTO.Drawings), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmDrawing>(realm, _realmDrawingRemover, id), 2) },
                { nameof(SyncPullRemoveDTO.Locations), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmLocation>(realm, _realmLocationRemover, id), 3) },
                { nameof(SyncPullRemoveDTO.DrillDowns), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmDrillDown>(realm, _realmDrillDownRemover, id), 4) },
                { nameof(SyncPullRemoveDTO.Issues), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmIssue>(realm, _realmIssueRemover, id), 5) },
                { nameof(SyncPullRemoveDTO.IssueProfiles), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmIssueProfile>(realm, _realmIssueProfileRemover, id), 6) },
                { nameof(SyncPullRemoveDTO.IssueProfileTags), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmIssueProfileTag>(realm, _realmIssueProfileTagRemover, id), 7) },
                { nameof(SyncPullRemoveDTO.Documents), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmDocument>(realm, _realmDocumentRemover, id), 8) },
                { nameof(SyncPullRemoveDTO.Bundles), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmBundle>(realm, _realmBundleRemover, id), 9) },
                { nameof(SyncPullRemoveDTO.Processes), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmProcess>(realm, _realmProcessRemover, id), 10) },
                { nameof(SyncPullRemoveDTO.ProcessUserParticipants), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmProcessUserParticipant>(realm, _realmProcessUserParticipantRemover, id), 11) },
                { nameof(SyncPullRemoveDTO.ProcessTeamParticipants), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmProcessTeamParticipant>(realm, _realmProcessTeamParticipantRemover, id), 12) },
                { nameof(SyncPullRemoveDTO.Forms), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmForm>(realm, _realmFormRemover, id), 13) },
                { nameof(SyncPullRemoveDTO.FormSubscribers), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmFormSubscriber>(realm, _realmFormSubscriberRemover, id), 14) },
                { nameof(SyncPullRemoveDTO.FormUserParticipants), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmFormUserParticipant>(realm, _realmFormUserParticipantRemover, id), 15) },
                { nameof(SyncPullRemoveDTO.FormTeamParticipants), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmFormTeamParticipant>(realm, _realmFormTeamParticipantRemover, id), 16) },
                { nameof(SyncPullRemoveDTO.IssueSubscribers), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmIssueSubscriber>(realm, _realmIssueSubscriberRemover, id), 17) },
                { nameof(SyncPullRemoveDTO.IssueUserParticipants), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmIssueUserParticipant>(realm, _realmIssueUserParticipantRemover, id), 18) },
                { nameof(SyncPullRemoveDTO.IssueTeamParticipants), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmIssueTeamParticipant>(realm, _realmIssueTeamParticipantRemover, id), 19) },
                { nameof(SyncPullRemoveDTO.LocationTags), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmLocationTag>(realm, _realmLocationTagRemover, id), 20) },
                { nameof(SyncPullRemoveDTO.DrawingTags), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmDrawingTag>(realm, _realmDrawingTagRemover, id), 21) },
                { nameof(SyncPullRemoveDTO.FormProfiles), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmFormProfile>(realm, _realmFormProfileRemover, id), 22) },
                { nameof(SyncPullRemoveDTO.ProcessProfiles), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmProcessProfile>(realm, _realmProcessProfileRemover, id), 23) },
                { nameof(SyncPullRemoveDTO.ProcessProfileTags), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmProcessProfileTag>(realm, _realmProcessProfileTagRemover, id), 24) },
                { nameof(SyncPullRemoveDTO.Teams), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmTeam>(realm, _realmTeamRemover, id), 25) },
                { nameof(SyncPullRemoveDTO.TeamUsers), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmTeamUser>(realm, _realmTeamUserRemover, id), 26) },
                { nameof(SyncPullRemoveDTO.TeamTags), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmTeamTag>(realm, _realmTeamTagRemover, id), 27) },
                { nameof(SyncPullRemoveDTO.InaccessibleFormPercentageCompletes), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmInaccessibleFormPercentageComplete>(realm, _realmInaccessibleFormPercentageCompleteRemover, id), 28) },
                { nameof(SyncPullRemoveDTO.Dashboards), ((realm, id) => this.RemoveRealmEntityAndAssociatedResource<RealmDashboard>(realm, _realmDashboardRemover, id), 29) },
            };
        }

        /// <summary>
        /// Looks up one entity by id and passes it to the typed remover. Any exception from either
        /// step is rethrown as FailedToRemoveDatabaseEntityException, with the original kept as the
        /// inner exception, which is the only type HandleAsync catches per id.
        /// </summary>
        private void RemoveRealmEntityAndAssociatedResource<TRealmEntity>(Realm realm, IRealmObjectRemover<TRealmEntity> remover, string entityId)
            where TRealmEntity : class, IRealmObject
        {
            // Both the lookup and the removal sit inside this try, so a failure in either one is
            // reported the same way.
            try
            {
                // The id is used exactly as the DTO supplied it, and whatever Get returns is
                // handed straight to the remover.
                var realmEntity = realm.Get<TRealmEntity>(entityId);
                // RemovalType.Default is the only removal type this handler ever requests.
                remover.Remove(realm, realmEntity, RemovalType.Default);
            }
            catch (Exception e)
            {
                // The type is printed with its full name, and the doubled braces are escapes for
                // literal braces. For example, entity type T with id "42" gives "<full name of T>
                // { Id = 42 }".
                var typeAndIdName = $"{typeof(TRealmEntity)} {{ Id = {entityId} }}";
                // The final message then reads "Failed to remove { <full name of T> { Id = 42 }
                // }.", and the inner exception keeps the original cause for whoever reads the
                // returned error list.
                throw new FailedToRemoveDatabaseEntityException($"Failed to remove {{ {typeAndIdName} }}.", e);
            }
        }
    }
}
