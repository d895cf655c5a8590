using System.ComponentModel;
using ReactiveUI;

namespace Presentation.ViewModel.Process.Summary
{
    /// <summary>
    /// Encapsulate the Process information for display purpose
    /// </summary>
    public interface IProcessSummaryViewModel: INotifyPropertyChanged, IActivatableViewModel
    {
        /// <summary>
        /// Text fields are preformatted for display, dates included.
        /// </summary>
        string DrawingTitle { get; }

        string LocationTitle { get; }

        string ClientId { get; }

        string CreatedBy { get; }

        string CreatedDate { get; }

        string ReceivedDate { get; }
        
        string Title { get; }

        string Subtitle { get; }

        string Label { get; }

        /// <summary>
        /// Status of the form
        /// </summary>
        Common.StatusLabel Status { get; }

        /// <summary>
        /// The significant form template title of the status
        /// </summary>
        string SignificantFormTitle { get; }

        /// <summary>
        /// Thumbnail is a disposable resource loaded when it is needed.
        /// </summary>
        Resource.IResourceViewModel Thumbnail { get; }

        int LinkedItemCount { get; }

        int LinkedDocumentCount { get; }

        /// <summary>
        /// True while the percentage is loading; PercentageComplete may be null until then.
        /// </summary>
        bool PercentageCompleteIsLoading { get; }

        double? PercentageComplete { get; }

        /// <summary>
        /// Decides which of these fields the view shows.
        /// </summary>
        IProcessDisplaySettings ProcessDisplaySettings { get; }
    }
}
