/*
 * Registers the Android renderer for FormAutoFillEditorWebView and creates its delegate through a
 * static factory. The factory is given the renderer's context and the native web view, which the
 * base class has already created when it calls CreateWebViewDelegate for a new element.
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

[assembly: Xamarin.Forms.ExportRenderer(typeof(FormAutoFillEditorWebView), typeof(TalreRen.Forms.Droid.Renderers.WebView.AndroidFormAutoFillEditorWebViewRenderer))]

namespace TalreRen.Forms.Droid.Renderers.WebView
{
    /// <summary>
    /// Through the ExportRenderer attribute above, Xamarin.Forms uses this renderer for every
    /// FormAutoFillEditorWebView.
    /// </summary>
    public class AndroidFormAutoFillEditorWebViewRenderer :
        AndroidBaseWebViewRenderer<FormAutoFillEditorWebView, IFormAutoFillEditorWebViewDelegate>
    {
        //-----------------------------------------------
        // Properties
        //-----------------------------------------------

        public static Func<Context, global::Android.Webkit.WebView, IFormAutoFillEditorWebViewDelegate> FormAutoFillEditorWebViewDelegateFactory { get; set; }

        //---------------------------------------------------
        // Initialization
        //---------------------------------------------------

        [Preserve(Conditional = true)]
        public AndroidFormAutoFillEditorWebViewRenderer(Context context) : base(context)
        {
        }

        //-----------------------------------------------
        // AndroidBaseWebViewRenderer implementation
        //-----------------------------------------------

        protected override IFormAutoFillEditorWebViewDelegate CreateWebViewDelegate()
        {
            // Precondition: FormAutoFillEditorWebViewDelegateFactory is set before any element
            // arrives; invoking a null factory throws a NullReferenceException.
            return FormAutoFillEditorWebViewDelegateFactory(Context, Control);
        }
    }
}
