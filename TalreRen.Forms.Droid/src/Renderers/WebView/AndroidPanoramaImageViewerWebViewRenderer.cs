/*
 * Registers the Android renderer for PanoramaImageViewerWebView and gets its delegate from a
 * static factory. The base class calls CreateWebViewDelegate for each new element after the native
 * web view is created, then passes the context and that web view along.
 */
using Android.Content;
using Android.Webkit;
using Presentation.UI.Generic.Contract.ImageViewer;
using TalreRen.Forms.Controls.WebView;
using System;
using Xamarin.Forms.Internals;

[assembly: Xamarin.Forms.ExportRenderer(typeof(PanoramaImageViewerWebView), typeof(TalreRen.Forms.Droid.Renderers.WebView.AndroidPanoramaImageViewerWebViewRenderer))]

namespace TalreRen.Forms.Droid.Renderers.WebView
{
    /// <summary>
    /// The ExportRenderer attribute above ties this renderer to every PanoramaImageViewerWebView.
    /// </summary>
    public class AndroidPanoramaImageViewerWebViewRenderer :
        AndroidBaseWebViewRenderer<PanoramaImageViewerWebView, IPanoramaImageViewerWebViewDelegate>
    {
        //-----------------------------------------------
        // Properties
        //-----------------------------------------------

        public static Func<Context, global::Android.Webkit.WebView, IPanoramaImageViewerWebViewDelegate> PanoramaImageViewerWebViewDelegateFactory { get; set; }

        //---------------------------------------------------
        // Initialization
        //---------------------------------------------------

        [Preserve(Conditional = true)]
        public AndroidPanoramaImageViewerWebViewRenderer(Context context) : base(context)
        {
        }

        //-----------------------------------------------
        // AndroidBaseWebViewRenderer implementation
        //-----------------------------------------------

        protected override IPanoramaImageViewerWebViewDelegate CreateWebViewDelegate()
        {
            // PanoramaImageViewerWebViewDelegateFactory must be assigned beforehand; a null
            // factory throws here.
            return PanoramaImageViewerWebViewDelegateFactory(Context, Control);
        }
    }
}
