/*
 * Read-only flags that choose which parts of an item summary are shown; implementers raise
 * PropertyChanged so bound views can react when a flag changes.
 */
using System.ComponentModel;

namespace Presentation.ViewModel.Item.Summary
{
    /// <summary>
    /// Configurable display settings for an Item.
    /// </summary>
    public interface IItemDisplaySettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Every flag is get-only here, so a setting is changed through the implementing type, not
        /// through this interface.
        /// </summary>
        bool ShowDrawingTitle { get; }

        bool ShowLocationTitle { get; }

        bool ShowItemClientId { get; }

        bool ShowItemTitle { get; }

        bool ShowItemSubtitle { get; }

        bool ShowItemThumbnail { get; }

        bool ShowItemLabel { get; }

        bool ShowItemCreatedBy { get; }

        bool ShowItemCreatedDate { get; }

        bool ShowItemReceivedDate { get; }

        bool ShowItemDocumentCount { get; }

        bool ShowItemItemCount { get; }

        bool ShowItemPercentage { get; }

        bool ShowItemStatus { get; }
    }
}
