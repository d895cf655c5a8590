/*
 * Estimates a layout's content size by summing every child's width and height along both axes and
 * adding spacing for each gap between children.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions.Views
{
    public static class LayoutExtensions
    {
        public static Size MeasureContentSize(this Layout layout, double horizontalItemSpacing = 0, double verticalItemSpacing = 0)
        {
            // Gaps are counted over all children, including ones skipped below; one child or none
            // gives zero spacing.
            var spacingCount = Math.Max(0, layout.Children.Count - 1);

            // Sum the accumulated size.
            return layout.Children.Aggregate<Element, Size>(Size.Zero, (acc, elt) =>
            {
                if (elt is not VisualElement child)
                {
                    return acc;
                }

                // Laid-out children add their actual size, others their measured minimum. E.g.
                // children 100x20 and 50x30 with spacings 10 and 5 give 160x55.
                if (child.Width > 0 && child.Height > 0)
                {
                    return acc + new Size(child.Width, child.Height);
                }

                var measuredSize = child.Measure(layout.Width, layout.Height, MeasureFlags.IncludeMargins);
                return acc + measuredSize.Minimum;
            }) + new Size(spacingCount * horizontalItemSpacing, spacingCount * verticalItemSpacing);
        }
    }
}
