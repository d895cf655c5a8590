/*
 * Activatable form summary. It gives creator and dates as display strings, plus status, thumbnail,
 * template title, and linked item and document counts. PercentageComplete is nullable and paired
 * with PercentageCompleteIsLoading, while FormDisplaySettings holds the flags that choose which of
 * these parts are shown.
 */
namespace Presentation.ViewModel.Form.Summary
{
    using System.ComponentModel;

    using Presentation.ViewModel.Common;
    using Presentation.ViewModel.Resource;

    using ReactiveUI;

    public interface IFormSummaryViewModel : INotifyPropertyChanged, IActivatableViewModel
    {
        string CreatedBy { get; }

        string CreatedDate { get; }

        string ReceivedDate { get; }

        StatusLabel Status { get; }

        IResourceViewModel Thumbnail { get; }

        string TemplateTitle { get; }

        int LinkedItemCount { get; }

        int LinkedDocumentCount { get; }

        bool PercentageCompleteIsLoading { get; }

        double? PercentageComplete { get;  }

        IFormDisplaySettings FormDisplaySettings { get; }
    }
}
