namespace Data.RealmDatabase.Model.Projection.Status
{
    /// <summary>
    /// The status of an item as the status searches read it in the projection database.
    /// </summary>
    public interface IRealmSearchableIssueStatus
    {
        string Title { get; }

        bool IsDraft { get; }

        bool IsInitial { get; }

        bool IsPassed { get; }

        bool IsTerminal { get; }
    }
}
