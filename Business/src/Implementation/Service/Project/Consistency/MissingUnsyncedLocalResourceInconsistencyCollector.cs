/*
 * Reports resources that the project Realm flags as needing sync but that the resource service
 * says do not exist. It reads the flagged records inside the Realm callback and maps each to a
 * resource description. It keeps those whose description fails the existence check. Each one
 * becomes a major inconsistency under one shared group, with the resource's reference entity id
 * and meta as metadata.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Service.Project.Consistency;
using Business.Resource;
using Common.Extension;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Business.Implementation.Service.Project.Consistency
{
    internal class MissingUnsyncedLocalResourceInconsistencyCollector : BaseProjectInconsistencyCollector
    {
        private readonly IRealmEntityResourceIdentifier _realmEntityResourceIdentifier;

        public MissingUnsyncedLocalResourceInconsistencyCollector(
            IProjectContextProvider projectContextProvider,
            IRealmEntityResourceIdentifier realmEntityResourceIdentifier) : base(projectContextProvider)
        {
            realmEntityResourceIdentifier.AssertNotNull(nameof(realmEntityResourceIdentifier));

            _realmEntityResourceIdentifier = realmEntityResourceIdentifier;
        }

        public override async Task<IEnumerable<IInconsistency>> CollectProjectInconsitenciesAsync(IProjectContext projectContext)
        {
            var potentialMissingResources = await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Frozen copies stay readable after the callback returns, which the later steps
                // need because they run outside the Realm callback.
                var unsyncedResources = realm.All<RealmResource>()
                    .Where(r => r.NeedSync)
                    .Freeze()
                    .ToList();

                return unsyncedResources;
            });

            if (!potentialMissingResources.Any())
            {
                // Do not waste anymore time if there is no unsynced resources.
                return Enumerable.Empty<IInconsistency>();
            }

            // Each description is computed once and paired with its record, so the existence
            // filter and the result builder reuse the same value.
            var wrappedPotentialMissingResources = potentialMissingResources
                .Select(r => new
                {
                    ResourceDescription = _realmEntityResourceIdentifier.GetResourceDescription(
                        r,
                        projectContext.User,
                        projectContext.Project),
                    RealmResource = r
                })
                .ToList();

            var missingResources = wrappedPotentialMissingResources
                .Where(x => !projectContext.ResourceService.Exists(x.ResourceDescription))
                .ToList();

            // When every flagged resource still exists, nothing is reported and no group is
            // created.
            if (!missingResources.Any())
            {
                return Enumerable.Empty<IInconsistency>();
            }

            // A single group instance is shared by all records of this run, and it gets a new id
            // each time the collector runs.
            var group = InconsistencyGroup.From("MissingUnsyncedLocalResource");

            var result = missingResources
                .Select(r => new MissingLocalResourceInconsistency
                {
                    Group = group,
                    Severity = Severity.Major,
                    ResourceId = r.RealmResource.Id,
                    ResourceType = r.ResourceDescription.ResourceType,
                    Metadata = new Dictionary<string, string>
                    {
                        ["ReferenceEntityId"] = r.RealmResource.ReferenceEntityId,
                        ["ResourceMeta"] = r.RealmResource.Meta
                    }
                })
                .ToList();

            return result;
        }

        /// <summary>
        /// Adds the resource id and the described resource type, which may be null, to the
        /// metadata-carrying base.
        /// </summary>
        private class MissingLocalResourceInconsistency : BaseInconsistencyWithMetaData, IMissingLocalResourceInconsistency
        {
            public string ResourceId { get; set; }

            public Contract.Service.Resource.ResourceType? ResourceType { get; set; }
        }
    }
}
