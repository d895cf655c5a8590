/*
 * Base for Android web view renderers that attach a platform-specific delegate to their Forms web
 * view. After the base renderer has processed a new element, the subclass's CreateWebViewDelegate
 * is called and the result stored in the element's WebviewDelegate. At that point Control already
 * holds the native web view.
 */
using Android.Content;
using ApplicationService.Android.Extension;
using Common.Extension;
using Java.Lang;
using Presentation.UI.Generic.Contract.WebView;
using TalreRen.Forms.Controls.WebView;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Resource = Presentation.Resources.i18n.Strings;

namespace TalreRen.Forms.Droid.Renderers.WebView
{
    /// <summary>
    /// TWebView ties the Forms element type to the delegate interface that the subclass must
    /// produce.
    /// </summary>
    public abstract class AndroidBaseWebViewRenderer<TWebView, TWebViewDelegate> :
        WebViewRenderer
        where TWebView : BaseWebView<TWebViewDelegate>
        where TWebViewDelegate : IWebViewDelegate
    {
        //---------------------------------------------------
        // Initialization
        //---------------------------------------------------

        [Preserve(Conditional = true)]
        public AndroidBaseWebViewRenderer(Context context) : base(context)
        {

        }

        //---------------------------------------------------
        // Xamarin lifecycle
        //---------------------------------------------------

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // The web view's delegate is made over this renderer's native web view, and flows out
            // to the bound view model.
            if (e.NewElement is TWebView webView)
            {
                // Each new TWebView gets its own fresh delegate. Elements of other types, and a
                // null NewElement when the element is removed, leave every delegate untouched.
                webView.WebviewDelegate = CreateWebViewDelegate();
            }
        }

        //---------------------------------------------------
        // BaseAndroidWebViewRenderer abstract
        //---------------------------------------------------

        protected abstract TWebViewDelegate CreateWebViewDelegate();
    }
}
