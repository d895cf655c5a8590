/*
 * Holds the status of one form: its title, its draft, initial, passed and terminal flags, and the
 * status history entry it comes from.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Projection.Status
{
    public class RealmFormStatusProjection : RealmObject, IRealmEntity, IRealmSearchableFormStatus
    {
        /// <summary>
        /// FormId, not Id, is the primary key, so each form has one row. Id is a plain field and is
        /// not unique.
        /// </summary>
        [PrimaryKey]
        public string FormId { get; set; }

        public string Id { get; set; }

        public string FormStatusHistoryId { get; set; }

        public bool IsDraft { get; set; }

        public bool IsInitial { get; set; }

        public bool IsPassed { get; set; }

        public bool IsTerminal { get; set; }

        public DateTimeOffset? ModifiedDate { get; set; }

        public string ProcessId { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public string Title { get; set; }
    }
}
