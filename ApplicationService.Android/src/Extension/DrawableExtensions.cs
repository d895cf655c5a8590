using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Common.Extension;

namespace ApplicationService.Android.Extension
{
    public static class DrawableExtensions
    {
        /// <summary>
        /// Fetches the <see cref="Drawable"/> identified by the resource id in the context with an optional <see cref="Resources.Theme"/>.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="context">The context.</param>
        /// <param name="theme">The theme.</param>
        /// <returns>The <see cref="Drawable"/>.</returns>
        public static Drawable ToDrawable(this int resourceId, Context context, global::Android.Content.Res.Resources.Theme theme = null)
        {
            context.AssertNotNull(nameof(context));

            // Below Lollipop the themed overload does not exist, so the theme argument is ignored
            // there.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return context.Resources.GetDrawable(resourceId);
            }

            // A null theme resolves the drawable without theme attributes.
            return context.Resources.GetDrawable(resourceId, theme);
        }
    }
}
