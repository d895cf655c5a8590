/*
 * Realm-persisted field definition on a RealmFormTemplate, placing it on a Page with FieldBoxes
 * and carrying a type, property, mandatory flag and VersionReference.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Form.Field
{
    public class RealmFormFieldTemplate : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Attributes, FieldBoxes and Tags are each stored as a single string, so Realm cannot
        /// query inside them.
        /// </summary>
        public string Attributes { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string FieldBoxes { get; set; }

        public string FieldType { get; set; }

        public RealmFormTemplate FormTemplate { get; set; }

        public string FormTemplateId { get; set; }

        public bool Mandatory { get; set; }

        public int Page { get; set; }

        public string Property { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Tags { get; set; }

        public string Type { get; set; }

        public string VersionReference { get; set; }
    }
}
