/*
 * Registers the Android renderer for FormTemplateViewerWebView and obtains its delegate from a
 * static factory. The base class invokes CreateWebViewDelegate once per new element, after the
 * native web view exists, and hands the factory the context and that web view.
 */
using Android.Content;
using ApplicationService.Android.Extension;
using Common.Extension;
using Java.Lang;
using Presentation.UI.Generic.Contract.FormTemplateViewer;
using TalreRen.Forms.Controls.WebView;
using System;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Resource = Presentation.Resources.i18n.Strings;

[assembly: Xamarin.Forms.ExportRenderer(typeof(FormTemplateViewerWebView), typeof(TalreRen.Forms.Droid.Renderers.WebView.AndroidFormTemplateViewerWebViewRenderer))]

namespace TalreRen.Forms.Droid.Renderers.WebView
{
    /// <summary>
    /// Because of the ExportRenderer attribute above, every FormTemplateViewerWebView on Android is
    /// drawn by this renderer.
    /// </summary>
    public class AndroidFormTemplateViewerWebViewRenderer :
        AndroidBaseWebViewRenderer<FormTemplateViewerWebView, IFormTemplateViewerWebViewDelegate>
    {
        //-----------------------------------------------
        // Properties
        //-----------------------------------------------

        public static Func<Context, global::Android.Webkit.WebView, IFormTemplateViewerWebViewDelegate> FormTemplateViewerWebViewDelegateFactory { get; set; }

        //---------------------------------------------------
        // Initialization
        //---------------------------------------------------

        [Preserve(Conditional = true)]
        public AndroidFormTemplateViewerWebViewRenderer(Context context) : base(context)
        {
        }

        //-----------------------------------------------
        // AndroidBaseWebViewRenderer implementation
        //-----------------------------------------------

        protected override IFormTemplateViewerWebViewDelegate CreateWebViewDelegate()
        {
            // FormTemplateViewerWebViewDelegateFactory must be set before the first element is
            // rendered; calling a null factory here throws.
            return FormTemplateViewerWebViewDelegateFactory(Context, Control);
        }
    }
}
