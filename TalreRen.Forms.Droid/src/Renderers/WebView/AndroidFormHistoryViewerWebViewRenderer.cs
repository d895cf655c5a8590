/*
 * Registers the Android renderer for FormHistoryViewerWebView and produces its delegate through a
 * static factory. Each new element triggers CreateWebViewDelegate from the base class, which
 * passes the renderer's context and its already-created native web view to the factory.
 */
using Android.Content;
using ApplicationService.Android.Extension;
using Common.Extension;
using Java.Lang;
using Presentation.UI.Generic.Contract.FormViewer;
using TalreRen.Forms.Controls.WebView;
using System;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Resource = Presentation.Resources.i18n.Strings;

[assembly: Xamarin.Forms.ExportRenderer(typeof(FormHistoryViewerWebView), typeof(TalreRen.Forms.Droid.Renderers.WebView.AndroidFormHistoryViewerWebViewRenderer))]

namespace TalreRen.Forms.Droid.Renderers.WebView
{
    /// <summary>
    /// The ExportRenderer attribute above makes this the renderer for every
    /// FormHistoryViewerWebView on Android.
    /// </summary>
    public class AndroidFormHistoryViewerWebViewRenderer :
        AndroidBaseWebViewRenderer<FormHistoryViewerWebView, IFormHistoryViewerWebViewDelegate>
    {
        //-----------------------------------------------
        // Properties
        //-----------------------------------------------

        public static Func<Context, global::Android.Webkit.WebView, IFormHistoryViewerWebViewDelegate> FormHistoryViewerWebViewDelegateFactory { get; set; }

        //---------------------------------------------------
        // Initialization
        //---------------------------------------------------

        [Preserve(Conditional = true)]
        public AndroidFormHistoryViewerWebViewRenderer(Context context) : base(context)
        {
        }

        //-----------------------------------------------
        // AndroidBaseWebViewRenderer implementation
        //-----------------------------------------------

        protected override IFormHistoryViewerWebViewDelegate CreateWebViewDelegate()
        {
            // FormHistoryViewerWebViewDelegateFactory has to be assigned before rendering starts;
            // a null factory makes this call throw.
            return FormHistoryViewerWebViewDelegateFactory(Context, Control);
        }
    }
}
