/*
 * Read-only issue summary for display, with change notification and ReactiveUI activation. It
 * exposes text labels such as titles, creator and dates, a status label, a thumbnail, linked item
 * and document counts, and display settings. Percentage complete is a nullable double, paired with
 * a flag telling whether it is still loading.
 */
using System.ComponentModel;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Resource;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.Summary
{
    public interface IIssueSummaryViewModel : INotifyPropertyChanged, IActivatableViewModel
    {
        string DrawingTitle { get; }
        string LocationTitle { get; }
        string ClientId { get; }
        string CreatedBy { get; }
        string CreatedDate { get; }
        string ReceivedDate { get; }
        string Label { get; }
        string Title { get; }
        string Subtitle { get; }
        StatusLabel Status { get; }
        IResourceViewModel Thumbnail { get; }
        int LinkedItemCount { get; }
        int LinkedDocumentCount { get; }

        bool PercentageCompleteIsLoading { get; }
        double? PercentageComplete { get; }

        IIssueDisplaySettings IssueDisplaySettings { get; }
    }
}
