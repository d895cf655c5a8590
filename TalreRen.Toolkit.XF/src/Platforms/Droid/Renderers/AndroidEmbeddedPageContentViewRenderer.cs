/*
 * Hosts a Xamarin.Forms Page inside an EmbeddedPageContentView on Android. It fetches the page's
 * existing platform renderer or creates one, then adds that renderer's native view as a full-size
 * child. This is redone on every element change and every Page property change. Each layout pass
 * is forwarded to the page renderer.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Java.Lang;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Renderers
{
    /// <summary>
    /// <see cref="VisualElementRenderer{T}"/> for <see cref="EmbeddedPageContentView"/> implementation on Android.
    /// </summary>
    /// <seealso cref="VisualElementRenderer{T}"/>
    public class AndroidEmbeddedPageContentViewRenderer : VisualElementRenderer<EmbeddedPageContentView>
    {
        [Preserve(Conditional = true)]
        public AndroidEmbeddedPageContentViewRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<EmbeddedPageContentView> e)
        {
            base.OnElementChanged(e);

            UpdatePageRenderer();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == EmbeddedPageContentView.PageProperty.PropertyName)
            {
                UpdatePageRenderer();
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // After the base lays out its children, the page renderer's UpdateLayout is called so
            // the page's Forms layout follows this container's bounds.
            if(Element?.Page != null && Platform.GetRenderer(Element.Page) is IVisualElementRenderer pageRenderer)
            {
                pageRenderer.UpdateLayout();
            }
        }

        private void UpdatePageRenderer()
        {
            // Removes any previously hosted page view first, so switching Page never leaves two
            // pages stacked. With a null Page the container stays empty.
            RemoveAllViews();

            if (Element?.Page is null) return;
            if (Element.Page is NavigationPage navigationPage)
            {
                // A NavigationPage is parented to the current Application before a renderer is
                // looked up or created for it.
                navigationPage.Parent = Xamarin.Forms.Application.Current;
            }

            // A renderer already attached to the page is reused. Embedding the same Page again
            // therefore keeps its native view instead of building a new one.
            if (Platform.GetRenderer(Element.Page) == null)
            {
                Platform.SetRenderer(Element.Page, Platform.CreateRendererWithContext(Element.Page, Context));
            }

            if (Platform.GetRenderer(Element.Page) is Android.Views.View androidView)
            {
                AddView(androidView, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            }
        }
        
        /// <summary>
        /// Only an IllegalStateException thrown during base disposal is caught and ignored; other
        /// exceptions still propagate.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
            }
            catch (IllegalStateException)
            {
                // Ignore ...
            }
        }
    }
}
