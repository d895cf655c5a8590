/*
 * Rebuilds stored link reference projections whenever a field history entity is created.
 * EntityCreated passes the entity to the abstract ProjectIfNeeded. Each subclass decides whether
 * the entity is a link field, finds the parent item, and calls DoProjection with a realm.
 * DoProjection builds one projection row per linked issue id and per linked process id. In a
 * single write it deletes every existing row for the same parent item, parent item type and field
 * template, then adds the new rows. The stored rows for a field therefore reflect only the latest
 * history entry projected.
 */
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model;
using Business.Extension.Context;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Projection;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using Realms;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Business.Implementation.EntitySynchronizer.Listener.LinkReferenceProjection
{
    internal abstract class BaseFieldHistoryLinkReferenceProjectorEntityCreatedListener<TFieldHistory> : IEntityCreatedListener<TFieldHistory>
        where TFieldHistory : global::Business.Contract.Model.IEntity
    {
        private readonly ILogger _logger;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IEnumConverter<ItemType> _itemTypeConverter;

        protected BaseFieldHistoryLinkReferenceProjectorEntityCreatedListener(
            ILogger logger, 
            IProjectContextProvider projectContextProvider,
            IBusinessContextManager businessContextManager,
            IEnumConverter<ItemType> itemTypeConverter)
        {
            logger.AssertNotNull(nameof(logger));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            itemTypeConverter.AssertNotNull(nameof(itemTypeConverter));

            _logger = logger;
            _projectContextProvider = projectContextProvider;
            _businessContextManager = businessContextManager;
            _itemTypeConverter = itemTypeConverter;
        }

        /// <summary>
        /// Subclasses get the logger, project context provider and business context manager through
        /// these accessors; the item type converter stays private because only DoProjection uses
        /// it.
        /// </summary>
        protected ILogger Logger => _logger;
        protected IProjectContextProvider ProjectContextProvider => _projectContextProvider;
        protected IBusinessContextManager BusinessContextManager => _businessContextManager;

        public void EntityCreated(TFieldHistory entity)
        {
            ProjectIfNeeded(entity);
        }

        protected abstract void ProjectIfNeeded(TFieldHistory entity);

        /// <summary>
        /// Both data.IssueIds and data.ProcessIds are enumerated with foreach without a null check,
        /// so callers must pass non-null sequences; empty ones are fine.
        /// </summary>
        protected void DoProjection(Realm realm, FieldInfo parentField, LinkFieldHistoryData data)
        {
            // Item types are stored on projection rows as converted strings, so each type is
            // converted once here and reused for every row and for the delete query's comparison.
            var issueItemType = _itemTypeConverter.ToString(ItemType.Issue);
            var processItemType = _itemTypeConverter.ToString(ItemType.Process);

            var parentItemId = parentField.ParentItemId;
            var parentItemType = _itemTypeConverter.ToString(parentField.ParentItemType);
            var parentFieldTemplateId = parentField.FieldTemplateId;

            using (_logger.Time("Projecting link field history"))
            {
                // For example, two issue ids and one process id give three rows, all sharing the
                // same parent type, parent id, template id and both reference dates, and differing
                // only in linked type and id.
                var realmLinkReferenceProjections = new List<RealmLinkReferenceProjection>();

                foreach (var issueId in data.IssueIds)
                    realmLinkReferenceProjections.Add(new RealmLinkReferenceProjection
                    {
                        ParentItemType = parentItemType,
                        ParentFieldTemplateId = parentFieldTemplateId,
                        ParentItemId = parentItemId,
                        LinkedItemType = issueItemType,
                        LinkedItemId = issueId,
                        ReferenceCreatedDate = parentField.ReferenceCreatedDate,
                        ReferenceReceivedDate = parentField.ReferenceReceivedDate
                    });

                foreach (var processId in data.ProcessIds)
                    realmLinkReferenceProjections.Add(new RealmLinkReferenceProjection
                    {
                        ParentItemType = parentItemType,
                        ParentFieldTemplateId = parentFieldTemplateId,
                        ParentItemId = parentItemId,
                        LinkedItemType = processItemType,
                        LinkedItemId = processId,
                        ReferenceCreatedDate = parentField.ReferenceCreatedDate,
                        ReferenceReceivedDate = parentField.ReferenceReceivedDate
                    });

                //remove old records from db
                var recordsToBeDeleted = realm.All<RealmLinkReferenceProjection>()
                    .Where(r => r.ParentItemId == parentItemId && r.ParentItemType == parentItemType && r.ParentFieldTemplateId == parentFieldTemplateId);

                // Removal and insertion share one write transaction, so the field's old rows are
                // replaced together with the new ones. If both id lists are empty, the old rows
                // are removed and nothing is added, which clears the field's links. The query
                // above is only run here, inside the write.
                realm.Write(() =>
                {
                    realm.RemoveRange(recordsToBeDeleted);
                    realm.Add(realmLinkReferenceProjections, false);
                });
            }
        }

        /// <summary>
        /// Describes the item that owns the link field; ParentItemType is converted to a string by
        /// DoProjection before it is stored.
        /// </summary>
        protected struct FieldInfo
        {
            public ItemType ParentItemType { get; set; }
            public string ParentItemId { get; set; }
            public string FieldTemplateId { get; set; }
            public DateTimeOffset ReferenceCreatedDate { get; set; }
            public DateTimeOffset? ReferenceReceivedDate { get; set; }
        }

        /// <summary>
        /// Ids of the processes and issues the link field points to; each id becomes one projection
        /// row.
        /// </summary>
        protected struct LinkFieldHistoryData
        {
            public IEnumerable<string> ProcessIds { get; set; }
            public IEnumerable<string> IssueIds { get; set; }
        }
    }
}
