using Android.Content;
using Xamarin.Forms.Material.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid
{
    /// <summary>
    /// This artificial copy of the Xamarin.Forms.Material.Android.MaterialThemeManager is required,
    /// because android.material cannot be renderered in VisualStudio Android Previewer and exceptions are thrown.
    /// If the current Context is no MaterialContextThemeWrapper, an IllegalStateException 
    /// "The style on this component requires your app theme to be Theme.MaterialComponents (or a descendant)" is thrown.
    /// </summary>
    public static class XamarinFormsMaterialThemeManager
    {
        /// <summary>
        /// Stays null until the app assigns a theme resource id; while null, contexts pass through
        /// unwrapped.
        /// </summary>
        public static int? XamarinFormsMaterialThemeResourceId;

        /// <summary>
        /// Returns the same context when no theme id is set, otherwise a
        /// MaterialContextThemeWrapper carrying that theme.
        /// </summary>
        internal static Context WrapContextIfNeeded(Context context)
        {
            if (!XamarinFormsMaterialThemeResourceId.HasValue)
            {
                return context;
            }

            // Prevent wrapping wrapped context
            var wrappedContext = (context as MaterialContextThemeWrapper) ?? new MaterialContextThemeWrapper(context);
            // Re-applied even when the context was already wrapped, so the latest theme id wins.
            wrappedContext.SetTheme(XamarinFormsMaterialThemeResourceId.Value);

            return wrappedContext;
        }
    }
}
