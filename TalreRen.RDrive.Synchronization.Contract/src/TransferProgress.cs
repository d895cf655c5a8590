/*
 * Immutable progress structs for resource transfers. TransferProgress holds a byte count with an
 * optional expected size. ResourceDownloadTransferProgress adds page and resource counts, and
 * embeds a TransferProgress for the current page and one for all pages.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public readonly struct TransferProgress
    {
        /// <summary>
        /// If expectedTransferSize is omitted, ExpectedTranferSize stays null. For example, new
        /// TransferProgress(512) has Transferred 512 and no expected size.
        /// </summary>
        public TransferProgress(ulong transferred, ulong? expectedTransferSize = null)
        {
            Transferred = transferred;
            ExpectedTranferSize = expectedTransferSize;
        }

        public ulong Transferred { get;  }

        public ulong? ExpectedTranferSize { get; }
    }

    public readonly struct ResourceDownloadTransferProgress
    {
        /// <summary>
        /// Every argument except currentPage may be null, so consumers must handle a missing page
        /// size, missing counts and missing transfer progresses.
        /// </summary>
        public ResourceDownloadTransferProgress(
            int currentPage,
            int? pageSize,
            int? expectedPageCount,
            TransferProgress? currentPageProgress,
            int? totalExpectedResourceCount,
            int? transferedResourceCount,
            TransferProgress? totalPagesTransferProgress
        )
        {
            CurrentPage = currentPage;
            PageSize = pageSize;
            ExpectedPageCount = expectedPageCount;
            CurrentPageProgress = currentPageProgress;
            TotalExpectedResourceCount = totalExpectedResourceCount;
            TransferedResourceCount = transferedResourceCount;
            TotalPagesTransferProgress = totalPagesTransferProgress;
        }

        /// <summary>
        /// CurrentPage will start from 1 not from 0.
        /// SynchroinzationUtilities has assumption that this data is 1 based.
        /// </summary>
        public int CurrentPage { get; }
        public int? PageSize { get; }
        public int? ExpectedPageCount { get; }
        public TransferProgress? CurrentPageProgress { get; }
        public int? TotalExpectedResourceCount { get; }
        /// <summary>
        /// Counts resources, not bytes; compare it with TotalExpectedResourceCount.
        /// </summary>
        public int? TransferedResourceCount { get; }
        public TransferProgress? TotalPagesTransferProgress { get; }
    }


}
