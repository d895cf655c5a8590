/*
 * Realm-persisted link row joining one RealmBundle to one RealmDocument, kept both as object
 * references and as their string ids, under its own unique Id.
 */
using System;
using Data.RealmDatabase.Model.Document;
using Realms;

namespace Data.RealmDatabase.Model.Bundle
{
    public class RealmDocumentBundle : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Bundle and BundleId are stored separately and this class does not derive one from the
        /// other, so a writer sets both.
        /// </summary>
        public RealmBundle Bundle { get; set; }

        public string BundleId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmDocument Document { get; set; }

        public string DocumentId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
