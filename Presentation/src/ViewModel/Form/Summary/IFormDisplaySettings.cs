/*
 * Flags, with property-change notification, that choose which form summary parts are shown:
 * creator, dates, document and item counts, percentage, status, template title and thumbnail.
 */
namespace Presentation.ViewModel.Form.Summary
{
    using System.ComponentModel;

    public interface IFormDisplaySettings : INotifyPropertyChanged
    {
        bool ShowFormCreatedBy { get; }

        bool ShowFormCreatedDate { get; }

        bool ShowFormReceivedDate { get; }

        bool ShowFormDocumentCount { get; }

        bool ShowFormItemCount { get; }

        bool ShowFormPercentage { get; }

        bool ShowFormStatus { get; }

        bool ShowFormTemplateTitle { get; }

        bool ShowFormThumbnail { get; }
    }
}
