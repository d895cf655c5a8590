// Stands in for Xamarin.Forms' Android Platform: each element shown has its renderer, created as the element's
// exported renderer (or the default one) and given the element; the application's modal pages are shown over the
// activity's content; the pages at the root of the window are laid out over the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class Platform : INavigation
    {
        private readonly Activity _activity;
        private readonly List<Page> _modalStack = new List<Page>();

        internal Platform(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// An element with a renderer is enabled on the platform, so Forms measures and lays it out.
        /// </summary>
        internal static readonly BindableProperty RendererProperty =
            BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), default(IVisualElementRenderer),
                propertyChanged: (bindable, oldValue, newValue) => ((VisualElement)bindable).IsPlatformEnabled = newValue != null);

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
        /// Lays the page out over the activity's content, the phone's screen, as the platform lays out the page at the
        /// root of the content, of a modal or of a popup; Forms lays out the elements on it.
        /// </summary>
        internal static void LayoutRootPage(Page page) => page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));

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

        /// <summary>
        /// The modals shown over the main page leave with it.
        /// </summary>
        internal void RemoveModals()
        {
            _modalStack.ForEach(HideModal);
            _modalStack.Clear();
        }

        IReadOnlyList<Page> INavigation.ModalStack => _modalStack.ToList();

        IReadOnlyList<Page> INavigation.NavigationStack => new List<Page>();

        Task INavigation.PushModalAsync(Page modal) => ((INavigation)this).PushModalAsync(modal, true);

        /// <summary>
        /// The page on top disappears; the modal gets its renderers and its view joins the window over the content,
        /// so it appears, laid out over the screen.
        /// </summary>
        Task INavigation.PushModalAsync(Page modal, bool animated)
        {
            ((IPageController)CurrentPage)?.SendDisappearing();
            _modalStack.Add(modal);
            _activity.Window.AddContentView(ShowPage(modal, _activity).View, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            LayoutRootPage(modal);
            return Task.CompletedTask;
        }

        Task<Page> INavigation.PopModalAsync() => ((INavigation)this).PopModalAsync(true);

        /// <summary>
        /// The modal on top leaves the window (it disappears) and loses its renderers; the page under it appears.
        /// </summary>
        Task<Page> INavigation.PopModalAsync(bool animated)
        {
            var modal = _modalStack.Last();
            _modalStack.RemoveAt(_modalStack.Count - 1);
            HideModal(modal);
            ((IPageController)CurrentPage)?.SendAppearing();
            return Task.FromResult(modal);
        }

        void INavigation.InsertPageBefore(Page page, Page before) => throw NotSupported(nameof(INavigation.InsertPageBefore));

        Task<Page> INavigation.PopAsync() => throw NotSupported(nameof(INavigation.PopAsync));

        Task<Page> INavigation.PopAsync(bool animated) => throw NotSupported(nameof(INavigation.PopAsync));

        Task INavigation.PopToRootAsync() => throw NotSupported(nameof(INavigation.PopToRootAsync));

        Task INavigation.PopToRootAsync(bool animated) => throw NotSupported(nameof(INavigation.PopToRootAsync));

        Task INavigation.PushAsync(Page page) => throw NotSupported(nameof(INavigation.PushAsync));

        Task INavigation.PushAsync(Page page, bool animated) => throw NotSupported(nameof(INavigation.PushAsync));

        void INavigation.RemovePage(Page page) => throw NotSupported(nameof(INavigation.RemovePage));

        private Page CurrentPage => _modalStack.LastOrDefault() ?? Application.Current?.MainPage;

        private static void HideModal(Page modal)
        {
            var view = GetRenderer(modal)?.View;
            (view?.Parent as ViewGroup)?.RemoveView(view);
            DisposeRenderer(modal);
        }

        private static InvalidOperationException NotSupported(string member) =>
            new InvalidOperationException($"{member} is not supported globally on Android, please use a NavigationPage.");
    }
}
