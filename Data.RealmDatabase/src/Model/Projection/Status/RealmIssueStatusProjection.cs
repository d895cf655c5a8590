/*
 * Holds the status of one issue: its title, its draft, initial, passed and terminal flags, and its
 * status history entry.
 */
using Realms;

namespace Data.RealmDatabase.Model.Projection.Status
{
    public class RealmIssueStatusProjection : RealmObject, IRealmEntity, IRealmSearchableIssueStatus
    {
        /// <summary>
        /// IssueId is the key, so each issue has one row; Id is not unique.
        /// </summary>
        [PrimaryKey]
        public string IssueId { get; set; }

        public string Id { get; set; }

        public bool IsDraft { get; set; }

        public bool IsInitial { get; set; }

        public bool IsPassed { get; set; }

        public bool IsTerminal { get; set; }

        public string IssueStatusHistoryId { get; set; }

        public string Title { get; set; }
    }
}
