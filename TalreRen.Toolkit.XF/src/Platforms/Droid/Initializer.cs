using Android.Content;
using Android.OS;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Material.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid
{
    /// <summary>
    /// Contains a static method to initialize all not yet static Xamarin.Forms Plugins and Libraries used in TalreRen.Toolkit
    /// which are not using an NuGet Initializer class like e. g. Xamarin.Forms.Material.
    /// </summary>
    [Preserve(AllMembers = true)]
    public static class Initializer
    {
        /// <summary>
        /// Static init method to initialize all not yet static Xamarin.Forms Plugins and Libraries used in TalreRen.Toolkit
        /// which are not using an NuGet Initializer class like e. g. Xamarin.Forms.Material.
        /// <param name="activity">Current <see cref="Activity"/> or <see cref="Application"/></param>
        /// <param name="bundle">Xamarin.Forms Bundle object</param>
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {   
            // Material, Popup and CarouselView init come after Forms, which they depend on being set
            // up; keep this order when adding further initialisers.
            Xamarin.Forms.Forms.Init(activity, bundle);
            FormsMaterial.Init(activity, bundle);
            // init Xamarin.Forms.Popup
            Popup.Init(activity);
            // init Xamarin.Forms.CarouselView
            CarouselView.FormsPlugin.Droid.CarouselViewRenderer.Init();
        }
    }
}
