/*
 * Registers the Android renderer for PlanViewerWebView and builds its delegate through a static
 * factory. For each new element, the base class calls CreateWebViewDelegate once the native web
 * view exists and passes it with the context.
 */
using Android.Content;
using Android.Webkit;
using Presentation.UI.Generic.Contract.PlanViewer;
using TalreRen.Forms.Controls.WebView;
using System;
using Xamarin.Forms.Internals;

[assembly: Xamarin.Forms.ExportRenderer(typeof(PlanViewerWebView), typeof(TalreRen.Forms.Droid.Renderers.WebView.AndroidPlanViewerWebViewRenderer))]

namespace TalreRen.Forms.Droid.Renderers.WebView
{
    /// <summary>
    /// The ExportRenderer attribute above makes this the renderer for every PlanViewerWebView.
    /// </summary>
    public class AndroidPlanViewerWebViewRenderer :
        AndroidBaseWebViewRenderer<PlanViewerWebView, IPlanViewerWebViewDelegate>
    {
        //-----------------------------------------------
        // Properties
        //-----------------------------------------------

        public static Func<Context, global::Android.Webkit.WebView, IPlanViewerWebViewDelegate> PlanViewerWebViewDelegateFactory { get; set; }

        //---------------------------------------------------
        // Initialization
        //---------------------------------------------------

        [Preserve(Conditional = true)]
        public AndroidPlanViewerWebViewRenderer(Context context) : base(context)
        {
        }

        //-----------------------------------------------
        // AndroidBaseWebViewRenderer implementation
        //-----------------------------------------------

        protected override IPlanViewerWebViewDelegate CreateWebViewDelegate()
        {
            // PlanViewerWebViewDelegateFactory has to be set before rendering; a null factory
            // throws here.
            return PlanViewerWebViewDelegateFactory(Context, Control);
        }
    }
}
