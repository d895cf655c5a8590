/*
 * Realm-persisted document or folder entry keyed by Id; IsFolder tells the two apart,
 * ParentFolderId and FullPath place it in a tree, and DocumentResource links its RealmResource.
 */
using System;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Document
{
    public class RealmDocument : RealmObject, IRealmEntity, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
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

        /// <summary>
        /// DocumentResourceId repeats the key of DocumentResource as a string, and nothing here
        /// keeps the two in step.
        /// </summary>
        public string DocumentResourceId { get; set; }

        public string FullPath { get; set; }

        public bool IsFolder { get; set; }

        public bool IsHidden { get; set; }

        /// <summary>
        /// ParentFolderId is a plain id string, not a Realm link, so no backlink lists a folder's
        /// children; they are found by querying on this value.
        /// </summary>
        public string ParentFolderId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
