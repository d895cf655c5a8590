/*
 * Persisted Realm record of a completion figure for a form, tied to a process.
 */
using System;
using Data.RealmDatabase.Model.Process;
using Realms;

namespace Data.RealmDatabase.Model.Form
{
    public class RealmInaccessibleFormPercentageComplete : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// FormId and FormTemplateId are plain strings with no object link, so they resolve even
        /// when no matching form object is stored.
        /// </summary>
        public string FormId { get; set; }

        /// <summary>
        /// A double with no range enforced by this class.
        /// </summary>
        public double FormPercentageComplete { get; set; }

        public string FormTemplateId { get; set; }

        public RealmProcess Process { get; set; }

        public string ProcessId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
