/*
 * Registers the Android renderer for FormViewerWebView and builds its delegate with a static
 * factory. CreateWebViewDelegate is called by the base class for each new element, when Control
 * already holds the native web view passed to the factory.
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

[assembly: Xamarin.Forms.ExportRenderer(typeof(FormViewerWebView), typeof(TalreRen.Forms.Droid.Renderers.WebView.AndroidFormViewerWebViewRenderer))]

namespace TalreRen.Forms.Droid.Renderers.WebView
{
    /// <summary>
    /// The ExportRenderer attribute above binds this renderer to every FormViewerWebView.
    /// </summary>
    public class AndroidFormViewerWebViewRenderer :
        AndroidBaseWebViewRenderer<FormViewerWebView, IFormViewerWebViewDelegate>
    {
        //-----------------------------------------------
        // Properties
        //-----------------------------------------------

        public static Func<Context, global::Android.Webkit.WebView, IFormViewerWebViewDelegate> FormViewerWebViewDelegateFactory { get; set; }

        //---------------------------------------------------
        // Initialization
        //---------------------------------------------------

        [Preserve(Conditional = true)]
        public AndroidFormViewerWebViewRenderer(Context context) : base(context)
        {
        }

        //-----------------------------------------------
        // AndroidBaseWebViewRenderer implementation
        //-----------------------------------------------

        protected override IFormViewerWebViewDelegate CreateWebViewDelegate()
        {
            // Needs FormViewerWebViewDelegateFactory assigned before any element is rendered; a
            // null factory throws at this call.
            return FormViewerWebViewDelegateFactory(Context, Control);
        }
    }
}
