using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views.InputMethods;
using Common.Extension;

namespace ApplicationService.Android.Extension
{
    public static class ResourceIdExtensions
    {
        /// <summary>
        /// Fetches the <see cref="global::Android.Graphics.Color"/> identified by the resource id in the context with an optional <see cref="Resources.Theme"/>.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="context">The context.</param>
        /// <param name="theme">The theme.</param>
        /// <returns>The <see cref="global::Android.Graphics.Color"/>.</returns>
        public static global::Android.Graphics.Color ToColor(this int resourceId, Context context, global::Android.Content.Res.Resources.Theme theme = null)
        {
            context.AssertNotNull(nameof(context));

            // Below Marshmallow the themed overload does not exist, so the theme argument is
            // ignored there.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                return context.Resources.GetColor(resourceId);
            }

            // A null theme resolves the colour without theme attributes.
            return context.Resources.GetColor(resourceId, theme);
        }
    }
}
