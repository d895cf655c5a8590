/*
 * Realm-persisted document attached to an item named by LinkedItemType and LinkedItemId, with an
 * optional LinkedFieldTemplateId, a resource link, creator fields and NeedSync for
 * ISynchronizable.
 */
using System;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Document
{
    public class RealmLocalLinkedDocument : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string DisplayName { get; set; }

        public RealmResource DocumentResource { get; set; }

        public string DocumentResourceId { get; set; }

        public string LinkedFieldTemplateId { get; set; }

        /// <summary>
        /// The linked item is a plain string id with its type stored beside it, so it can be of any
        /// kind but Realm checks no reference.
        /// </summary>
        public string LinkedItemId { get; set; }

        public string LinkedItemType { get; set; }

        public bool NeedSync { get; set; }

        /// <summary>
        /// ReceivedDate is nullable here, as on every ISynchronizable type in this model, so a row
        /// can be stored with no received date.
        /// </summary>
        public DateTimeOffset? ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
