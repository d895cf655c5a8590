/*
 * Recolors the magnifier icon of the native Android search view to the toolkit SearchBar's
 * SearchIconColor. The color is applied when the element attaches and again whenever
 * SearchIconColorProperty changes. Both paths stop when there is no native control.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SearchBarRenderer = Xamarin.Forms.Platform.Android.SearchBarRenderer;
using ElementChangedEventArgs = Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.SearchBar>;
using SearchBar = TalreRen.Toolkit.XF.Controls.SearchBar;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using TalreRen.Toolkit.XF.Controls;
using Android.Widget;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Renderers
{
    public class AndroidSearchBarRenderer : SearchBarRenderer
    {
        [Preserve(Conditional = true)]
        public AndroidSearchBarRenderer(Context context) : base(context)
        {
        }

        protected SearchBar SearchBarElement => Element as SearchBar;
        protected override void OnElementChanged(ElementChangedEventArgs args)
        {
            base.OnElementChanged(args);
            if (Control == null)
                return;
            UpdateSearchIconColor();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control == null)
                return;
            if (e.PropertyName == SearchBar.SearchIconColorProperty.PropertyName)
                UpdateSearchIconColor();
        }
        void UpdateSearchIconColor()
        {
            // A Default color leaves whatever color filter the icon currently has.
            if (Control == null || SearchBarElement == null || SearchBarElement.SearchIconColor == Color.Default)
                return;

            // The icon is found by its framework resource name at runtime, not through a compiled
            // id.
            var searchIconId = Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
            var searchImageView = Control.FindViewById<ImageView>(searchIconId);
            // The null-conditional call skips recoloring when no such view is found inside the
            // control.
            searchImageView?.SetColorFilter(SearchBarElement.SearchIconColor.ToAndroid());
        }
    }
}
