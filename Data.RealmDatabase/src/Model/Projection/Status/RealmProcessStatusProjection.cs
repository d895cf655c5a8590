/*
 * Holds the status of one process and a SignificantFormId, exposed through the same searchable
 * form-status interface as RealmFormStatusProjection.
 */
using Realms;

namespace Data.RealmDatabase.Model.Projection.Status
{
    public class RealmProcessStatusProjection : RealmObject, IRealmEntity, IRealmSearchableFormStatus
    {
        /// <summary>
        /// Keyed by ProcessId, so each process has one row; Id is a plain field.
        /// </summary>
        [PrimaryKey]
        public string ProcessId { get; set; }

        public string Id { get; set; }

        public string FormStatusHistoryId { get; set; }

        public bool IsDraft { get; set; }

        public bool IsInitial { get; set; }

        public bool IsPassed { get; set; }

        public bool IsTerminal { get; set; }

        public string SignificantFormId { get; set; }

        public string Title { get; set; }
    }
}
