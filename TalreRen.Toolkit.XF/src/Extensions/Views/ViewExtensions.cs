/*
 * Swaps or detaches a view inside its parent and supports only parents that are a Layout<View> or
 * a ContentView, throwing for any other parent. ReplaceWith keeps the replacement at the same
 * child index and copies the position-related attached properties of Grid, RelativeLayout and
 * AbsoluteLayout; RemoveFromParent removes the view from the children or clears the content.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions.Views
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Replaces the given source <param name="source"></param> with a target object <param name="target"></param>
        /// </summary>
        /// <param name="source">An object of view to be replaced.</param>
        /// <param name="target">An object of view to be added.</param>
        public static void ReplaceWith(this View source, View target)
        {
            // A null source, or one without a parent, makes this a no-op.
            if (source?.Parent == null)
            {
                return;
            }

            if (source.Parent is not Layout<View> && source.Parent is not ContentView)
            {
                throw new Exception("Source parent should be of type Layout or ContentView");
            }

            if (source.Parent is Layout<View> layout)
            {
                // Does nothing if the source is not among the children or the target already is,
                // so the target never appears twice.
                if (!layout.Children.Contains(source) || layout.Children.Contains(target))
                {
                    return;
                }

                // Attached position values are copied onto the target before insertion so it takes
                // the source's cell, span or bounds; for other layouts only the child index is
                // kept.
                if (layout is Grid)
                {
                    Grid.SetRow(target, Grid.GetRow(source));
                    Grid.SetRowSpan(target, Grid.GetRowSpan(source));
                    Grid.SetColumn(target, Grid.GetColumn(source));
                    Grid.SetColumnSpan(target, Grid.GetColumnSpan(source));
                }
                else if (layout is RelativeLayout)
                {
                    RelativeLayout.SetBoundsConstraint(target, RelativeLayout.GetBoundsConstraint(source));
                }
                else if (layout is AbsoluteLayout)
                {
                    AbsoluteLayout.SetLayoutBounds(target, AbsoluteLayout.GetLayoutBounds(source));
                    AbsoluteLayout.SetLayoutFlags(target, AbsoluteLayout.GetLayoutFlags(source));
                }

                // Removing and inserting at the same index keeps the source's place in the child
                // order, e.g. replacing the second of three children leaves the target second.
                var index = layout.Children.IndexOf(source);

                layout.Children.RemoveAt(index);
                layout.Children.Insert(index, target);
            }
            else if (source.Parent is ContentView contentView)
            {
                // For a ContentView the target simply becomes the content.
                contentView.Content = target;
            }
        }

        /// <summary>
        /// Removes this instance from its parent
        /// </summary>
        /// <param name="source">An object of view to be removed.</param>
        public static void RemoveFromParent(this View source)
        {
            if (source?.Parent == null)
            {
                return;
            }

            // Throws for the same unsupported parents as ReplaceWith.
            if (source.Parent is not Layout<View> && source.Parent is not ContentView)
            {
                throw new Exception("Source parent should be of type Layout or ContentView");
            }

            if (source.Parent is Layout<View> layout)
            {
                layout.Children.Remove(source);
            }
            else if (source.Parent is ContentView contentView)
            {
                contentView.Content = null;
            }
        }
    }
}
