/*
 * Compares feature group view models by title, display type and their feature item sequences.
 * Items are compared either by their default equality or by an optional supplied comparer.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature
{
    using System.Collections.Generic;
    using System.Linq;
    using global::Presentation.ViewModel.Project.LaunchPad.Feature;

    /// <summary>
    /// Defines the <see cref="SimpleFeatureGroupViewModelEqualityComparer" />
    /// </summary>
    public class SimpleFeatureGroupViewModelEqualityComparer : IEqualityComparer<FeatureGroupViewModel>
    {
        private readonly IEqualityComparer<BaseFeatureItemViewModel> _featureItemEqualityComparer;

        /// <summary>
        /// A null comparer makes item sequences compare with the items' default equality.
        /// </summary>
        public SimpleFeatureGroupViewModelEqualityComparer(IEqualityComparer<BaseFeatureItemViewModel> featureItemEqualityComparer = null)
        {
            _featureItemEqualityComparer = featureItemEqualityComparer;
        }

        /// <inheritdoc />
        public bool Equals(FeatureGroupViewModel x, FeatureGroupViewModel y)
        {
            var groupTitleAndDisplayTypeEqual = x.Title == y.Title && x.FeatureGroupDisplayType == y.FeatureGroupDisplayType;
            // Two null item lists count as equal, one null and one non-null as unequal; otherwise
            // items must match pairwise in the same order.
            var featureItemsEqual = _featureItemEqualityComparer is null 
                ? (y.FeatureItems == null ? null : x.FeatureItems?.SequenceEqual(y.FeatureItems)) ?? (x.FeatureItems == null && y.FeatureItems == null)
                : (y.FeatureItems == null ? null : x.FeatureItems?.SequenceEqual(y.FeatureItems, _featureItemEqualityComparer)) ?? (x.FeatureItems == null && y.FeatureItems == null);

            return groupTitleAndDisplayTypeEqual && featureItemsEqual;
        }

        /// <inheritdoc />
        public int GetHashCode(FeatureGroupViewModel obj)
        {
            // Uses the object's own hash code rather than the title, display type or items that
            // Equals compares.
            return obj.GetHashCode();
        }
    }
}
