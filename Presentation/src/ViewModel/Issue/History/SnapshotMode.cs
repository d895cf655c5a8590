/*
 * Selects whether chronological history uses all snapshots or only status changes.
 */
namespace Presentation.ViewModel.Issue.History
{
    public enum SnapshotMode
    {
        All,
        OnlyStatusChange,
    }
}
