/*
 * Immutable view model for a named group of launch-pad feature items with an icon and a display
 * type. Everything is fixed at construction, but the item collection is a read-only view whose
 * contents still change when its source collection does.
 */
using System.Collections.ObjectModel;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Contract.Logger;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.Project.LaunchPad.Feature
{
    public class FeatureGroupViewModel : ActivableBaseViewModel
    {
        public FeatureGroupViewModel(ILogger logger,
                                     ISchedulerProvider schedulerProvider,
                                     IEventTracker eventTracker,
                                     IErrorTracker errorTracker,
                                     string title,
                                     IFontBasedIcon icon,
            ReadOnlyObservableCollection<BaseFeatureItemViewModel> featureItems,
                                     FeatureGroupDisplayType? featureGroupDisplayType = null) :base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            title.AssertNotNull(nameof(title));
            icon.AssertNotNull(nameof(icon));
            featureItems.AssertNotNull(nameof(featureItems));

            Title = title;
            Icon = icon;
            FeatureItems = featureItems;
            // When no display type is passed, GetValueOrDefault yields the enum's default (zero)
            // value, so the property always holds a value.
            FeatureGroupDisplayType = featureGroupDisplayType.GetValueOrDefault();
        }

        public string Title { get; }

        public IFontBasedIcon Icon { get; }

        /// <summary>
        /// Holds the caller's collection instance itself, not a copy, so items added to its
        /// underlying source appear here.
        /// </summary>
        public ReadOnlyObservableCollection<BaseFeatureItemViewModel> FeatureItems { get; }

        public FeatureGroupDisplayType FeatureGroupDisplayType { get; }
    }
}
