/*
 * Walks up a native view's parent chain and returns the nearest ancestor of the requested type, or
 * null if there is none.
 */
using Android.Views;
using Common.Extension;

namespace TalreRen.Forms.Droid.Extension.View
{
    public static class ViewExtensions
    {
        public static TView FirstParentOrDefault<TView>(this global::Android.Views.View view) where TView : global::Android.Views.View
        {
            view.AssertNotNull(nameof(view));

            var parent = view;
            while (parent is not null)
            {
                // The starting view itself is never tested. The walk ends when a parent is not a
                // View, such as the view root.
                parent = parent.Parent as global::Android.Views.View;
                if (parent is TView returnValue)
                {
                    return returnValue;
                }
            }

            return null;
        }
    }
}
