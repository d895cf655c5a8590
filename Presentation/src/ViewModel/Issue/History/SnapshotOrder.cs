/*
 * Order of history snapshots, ascending or descending; ascending is the builder's default.
 */
namespace Presentation.ViewModel.Issue.History
{
    public enum SnapshotOrder
    {
        Ascending,
        Descending
    }
}
