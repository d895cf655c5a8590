/*
 * Compares feature items by value: the same title, the same count and, recursively with this same
 * comparer, equal sub-item sequences in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using Presentation.ViewModel.Project.LaunchPad.Feature;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature
{
    public class SimpleBaseFeatureItemViewModelEqualityComparer : IEqualityComparer<BaseFeatureItemViewModel>
    {
        public bool Equals(BaseFeatureItemViewModel? x, BaseFeatureItemViewModel? y)
        {
            return x!.Title == y!.Title
                   && x.Count == y.Count
                   && x.SubItems.SequenceEqual(y.SubItems, this);
        }

        public int GetHashCode(BaseFeatureItemViewModel obj)
        {
            return obj.GetHashCode();
        }
    }
}
