/*
 * Realm-persisted subcategory keyed by Id, adding a code, type, title and integer Sort to a parent
 * category.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Category
{
    public class RealmSubcategory : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// The parent is held both as a live RealmCategory link and as the CategoryId string, and
        /// nothing here keeps the two in step.
        /// </summary>
        public RealmCategory Category { get; set; }

        public string CategoryId { get; set; }

        public string Code { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }

        public string Type { get; set; }
    }
}
