/*
 * Registers the Android renderer for DashboardViewerWebView. It builds the dashboard-viewer
 * delegate through a static factory that receives the renderer's context and native web view. The
 * base class calls CreateWebViewDelegate after each new element arrives, so Control is already set
 * when the factory runs.
 */
using Android.Content;
using ApplicationService.Android.Extension;
using Common.Extension;
using Java.Lang;
using Presentation.UI.Generic.Contract.DashboardViewer;
using TalreRen.Forms.Controls.WebView;
using System;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Resource = Presentation.Resources.i18n.Strings;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DashboardViewerWebView), typeof(TalreRen.Forms.Droid.Renderers.WebView.AndroidDashboardViewerWebViewRenderer))]

namespace TalreRen.Forms.Droid.Renderers.WebView
{
    /// <summary>
    /// The ExportRenderer attribute above makes Xamarin.Forms use this renderer for every
    /// DashboardViewerWebView.
    /// </summary>
    public class AndroidDashboardViewerWebViewRenderer :
        AndroidBaseWebViewRenderer<DashboardViewerWebView, IDashboardViewerWebViewDelegate>
    {
        //-----------------------------------------------
        // Properties
        //-----------------------------------------------

        public static Func<Context, global::Android.Webkit.WebView, IDashboardViewerWebViewDelegate> DashboardViewerWebViewDelegateFactory { get; set; }

        //---------------------------------------------------
        // Initialization
        //---------------------------------------------------

        [Preserve(Conditional = true)]
        public AndroidDashboardViewerWebViewRenderer(Context context) : base(context)
        {
        }

        //-----------------------------------------------
        // AndroidBaseWebViewRenderer implementation
        //-----------------------------------------------

        protected override IDashboardViewerWebViewDelegate CreateWebViewDelegate()
        {
            // DashboardViewerWebViewDelegateFactory must be assigned before the first element is
            // rendered; calling a null factory throws here.
            return DashboardViewerWebViewDelegateFactory(Context, Control);
        }
    }
}
