/*
 * Immutable pair of snapshot mode and order that the chronological history view model sends to and
 * receives from its delegate.
 */
namespace Presentation.ViewModel.Issue.History
{
    public readonly struct ChronologicalHistorySettings
    {
        public ChronologicalHistorySettings(SnapshotMode snapshotMode,
                                            SnapshotOrder snapshotOrder)
        {
            SnapshotMode = snapshotMode;
            SnapshotOrder = snapshotOrder;
        }

        public SnapshotMode SnapshotMode { get; }

        public SnapshotOrder SnapshotOrder { get; }
    }
}
