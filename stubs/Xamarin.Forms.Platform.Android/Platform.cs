// Stands in for Xamarin.Forms' Android Platform: each element shown has its renderer, created as the element's
// exported renderer (or the default one) and given the element.
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        internal static readonly BindableProperty RendererProperty =
            BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), default(IVisualElementRenderer));

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue(RendererProperty, value);

        /// <summary>
        /// Creates the renderer exported for the element's type (the nearest base type that has one) and gives it
        /// the element, which renders the element's children in turn.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context)
                           ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }

        /// <summary>
        /// Shows the page: its renderer, and those of the elements on it, are created, unless it has them.
        /// </summary>
        internal static IVisualElementRenderer ShowPage(Page page, Context context)
        {
            var renderer = GetRenderer(page);
            if (renderer == null)
            {
                renderer = CreateRendererWithContext(page, context);
                SetRenderer(page, renderer);
            }

            return renderer;
        }

        /// <summary>
        /// Disposes the element's renderer and those of its children.
        /// </summary>
        internal static void DisposeRenderer(VisualElement element)
        {
            var renderer = GetRenderer(element);
            if (renderer != null)
            {
                SetRenderer(element, null);
                renderer.Dispose();
            }
        }
    }
}
