using System.Collections.Generic;
using Business.Contract.Model.Category;
using Business.Contract.Model.Location;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.Picker;

namespace Presentation.ViewModel.PlanViewer.Control
{
    /// <summary>
    /// Options that control how to create a new item in the plan viewer control. 
    /// </summary>
    public interface IPlanViewerItemCreationOptions
    {
        /// <summary>
        /// Options for creating an item; when AllowedLocations is set it limits where the item can
        /// go.
        /// </summary>
        ISubcategory Subcategory { get; }

        IEnumerable<ILocation> AllowedLocations { get; }

        /// <summary>
        /// Item profile is the template for the item.
        /// </summary>
        IItemProfile SelectedItemProfile { get; }

        /// <summary>
        /// Preselected location, which the user can only change when AllowChangingSelectedLocation
        /// is true.
        /// </summary>
        ILocation SelectedLocation { get; }

        /// <summary>
        /// A flag indicator to skip the selection step of the item profile.
        /// </summary>
        bool SkipItemProfileSelectionIfOnlyOne { get; }

        /// <summary>
        /// Skips the location step when exactly one location is possible.
        /// </summary>
        bool SkipLocationSelectionIfOnlyOne { get; }

        bool AllowChangingSelectedProfile { get; }

        bool AllowChangingSelectedLocation { get; }
    }
}
