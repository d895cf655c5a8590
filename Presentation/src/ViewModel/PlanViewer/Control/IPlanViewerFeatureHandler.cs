/*
 * Defines the value types the plan viewer passes around: a feature that pairs an entity type with
 * a viewer action, a context that carries the profile, drawing and location for creating an
 * entity, and immutable options for item creation. The options struct can only be filled through
 * its static From factory, which supplies defaults for everything but the subcategory.
 */
using Business.Contract.Model.Category;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Common.Extension;
using Presentation.ViewModel.Item.Profile;
using System;
using System.Collections.Generic;

namespace Presentation.ViewModel.PlanViewer.Control
{
    // Feature types

    public struct PlanViewFeature
    {
        /// <summary>
        /// As a struct, a default PlanViewFeature has a null EntityType and the default
        /// PlanViewerAction value.
        /// </summary>
        public Type EntityType { get; set; }

        public PlanViewerAction Action { get; set; }
    }

    // Context types

    public struct EntityCreationContext
    {
        /// <summary>
        /// This struct has settable properties, so assigning it copies all three references, and
        /// setting a property on a copy leaves the original unchanged.
        /// </summary>
        public IItemProfile ItemProfile { get; set; }

        public IDrawing Drawing { get; set; }

        public ILocation Location { get; set; }
    }

    // Options types

    public readonly struct PlanViewerItemCreationOptions : IPlanViewerItemCreationOptions
    {
        /// <summary>
        /// Being private, this constructor leaves From as the only way to get a filled instance;
        /// default(PlanViewerItemCreationOptions) instead gives null references and every flag
        /// false, so AllowChangingSelectedProfile is false there but true from From.
        /// </summary>
        private PlanViewerItemCreationOptions(ISubcategory subcategory,
                                              IEnumerable<ILocation> allowedLocations,
                                              IItemProfile selectedItemProfile,
                                              ILocation selectedLocation,
                                              bool skipItemProfileSelectionIfOnlyOne,
                                              bool skipLocationSelectionIfOnlyOne,
                                              bool allowChangingSelectedProfile,
                                              bool allowChangingSelectedLocation)
        {
            Subcategory = subcategory;
            AllowedLocations = allowedLocations;
            SelectedItemProfile = selectedItemProfile;
            SelectedLocation = selectedLocation;
            SkipItemProfileSelectionIfOnlyOne = skipItemProfileSelectionIfOnlyOne;
            SkipLocationSelectionIfOnlyOne = skipLocationSelectionIfOnlyOne;
            AllowChangingSelectedProfile = allowChangingSelectedProfile;
            AllowChangingSelectedLocation = allowChangingSelectedLocation;
        }

        public ISubcategory Subcategory { get; }

        /// <summary>
        /// Stored as the same reference that was passed in and null when From gets no value; a lazy
        /// sequence is re-evaluated on each enumeration.
        /// </summary>
        public IEnumerable<ILocation> AllowedLocations { get; }

        /// <summary>
        /// If null, there will be no initial item profile selected.
        /// </summary>
        public IItemProfile SelectedItemProfile { get; }

        /// <summary>
        /// If null, there will be no initial location selected.
        /// </summary>
        public ILocation SelectedLocation { get; }

        /// <summary>
        /// Only the flag value is stored here; the struct does no check itself.
        /// </summary>
        public bool SkipItemProfileSelectionIfOnlyOne { get; }

        public bool SkipLocationSelectionIfOnlyOne { get; }

        /// <summary>
        /// Determines whether user can navigate to profile picker in order to change it.
        /// </summary>
        public bool AllowChangingSelectedProfile { get; }

        /// <summary>
        /// Determines whether user can navigate to select item to add view to change it.
        /// </summary>
        public bool AllowChangingSelectedLocation { get; }

        /// <summary>
        /// For example, From(subcategory) yields null AllowedLocations, no selected profile or
        /// location, both skip flags false, profile changes allowed and location changes not
        /// allowed.
        /// </summary>
        public static PlanViewerItemCreationOptions From(
            ISubcategory subcategory,
            IEnumerable<ILocation> allowedLocations = null,
            IItemProfile selectedItemProfile = null,
            ILocation selectedLocation = null,
            bool skipItemProfileSelectionIfOnlyOne = false,
            bool skipLocationSelectionIfOnlyOne = false,
            bool allowChangingSelectedProfile = true,
            bool allowChangingSelectedLocation = false)
        {
            // All eight arguments are positional, and four of them are adjacent bools, so swapping
            // their order here would still compile.
            return new PlanViewerItemCreationOptions(subcategory,
                                                     allowedLocations,
                                                     selectedItemProfile,
                                                     selectedLocation,
                                                     skipItemProfileSelectionIfOnlyOne,
                                                     skipLocationSelectionIfOnlyOne,
                                                     allowChangingSelectedProfile,
                                                     allowChangingSelectedLocation);
        }
    }
}
