using Presentation.Contract.Icon;

namespace Presentation.ViewModel.Project
{
    /// <summary>
    /// Information describing the synchronization error.
    /// </summary>
    public interface IProjectSynchronizationError
    {
        /// <summary>
        /// Icon, title and text shown for a failed sync.
        /// </summary>
        IFontBasedIcon Icon { get; }

        string Title { get; }

        string Description { get; }

        /// <summary>
        /// Id for finding the stored error report.
        /// </summary>
        string ErrorReportId { get; }
    }
}
