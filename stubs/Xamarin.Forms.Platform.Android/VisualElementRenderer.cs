// Stands in for the renderer bases of Xamarin.Forms' Android platform: a renderer is an Android view group that is
// given its element, tells its subclass of the element and of its property changes, attaches the element's effects
// to itself and renders the element's children as its own child views. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Views;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Stands in for FormsViewGroup, the view group under every Forms renderer.
    /// </summary>
    public abstract class FormsViewGroup : ViewGroup
    {
        protected FormsViewGroup(Context context)
            : base(context)
        {
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer, IEffectControlProvider
        where TElement : VisualElement
    {
        private bool _disposed;

        protected VisualElementRenderer(Context context)
            : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        /// <summary>
        /// Whether the element's children are rendered as child views of this one.
        /// </summary>
        protected bool AutoPackage { get; set; } = true;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
                oldElement.ChildAdded -= OnChildrenChanged;
                oldElement.ChildRemoved -= OnChildrenChanged;
                if (AutoPackage)
                {
                    PackageChildren(Enumerable.Empty<VisualElement>());
                }
            }

            Element = element;
            if (element != null)
            {
                if (AutoPackage)
                {
                    element.ChildAdded += OnChildrenChanged;
                    element.ChildRemoved += OnChildrenChanged;
                    PackageChildren(ShownChildren(element));
                }
            }

            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
            // Followed once its control is made: another renderer of the element may change it meanwhile.
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
            }

            EffectUtilities.RegisterEffectControlProvider(this, oldElement, element);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
            {
                UpdateBackgroundColor();
            }
            else if (AutoPackage && Element is IPageContainer<Page> && e.PropertyName == nameof(IPageContainer<Page>.CurrentPage))
            {
                PackageChildren(ShownChildren(Element));
            }
        }

        /// <summary>
        /// The element's background colour becomes the view's.
        /// </summary>
        protected virtual void UpdateBackgroundColor()
        {
            if (Element != null && !Element.BackgroundColor.IsDefault)
            {
                SetBackgroundColor(Element.BackgroundColor.ToAndroid());
            }
        }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                OnRegisterEffect(platformEffect);
            }
        }

        protected virtual void OnRegisterEffect(PlatformEffect effect)
        {
            effect.SetContainer(this);
        }

        /// <summary>
        /// Lays the view out where its element's bounds place it, in pixels.
        /// </summary>
        public void UpdateLayout()
        {
            if (Element == null)
            {
                return;
            }

            var bounds = Element.Bounds;
            Layout((int)Context.ToPixels(bounds.X), (int)Context.ToPixels(bounds.Y), (int)Context.ToPixels(bounds.Right), (int)Context.ToPixels(bounds.Bottom));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            if (Element == null)
            {
                return;
            }

            foreach (var child in ((IElementController)Element).LogicalChildren.OfType<VisualElement>())
            {
                Platform.GetRenderer(child)?.UpdateLayout();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                if (Element != null)
                {
                    SetElement(null);
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The children shown: a navigation or tabbed page shows its current page only, a table view its view cells'
        /// views, other elements all their children.
        /// </summary>
        private static IEnumerable<VisualElement> ShownChildren(VisualElement element) =>
            element is IPageContainer<Page> pageContainer
                ? new[] { pageContainer.CurrentPage }.Where(page => page != null)
                : element is TableView tableView ? tableView.Root.SelectMany(section => section).OfType<ViewCell>().Select(cell => cell.View).Where(v => v != null)
                : ((IElementController)element).LogicalChildren.OfType<VisualElement>();

        private void OnChildrenChanged(object sender, ElementEventArgs e) => PackageChildren(ShownChildren(Element));

        /// <summary>
        /// The child views become the renderers of the children shown: the others' views are removed (their
        /// renderers disposed once the element has left), the new ones' renderers created and added.
        /// </summary>
        private void PackageChildren(IEnumerable<VisualElement> shown)
        {
            var children = shown.ToList();
            for (var i = ChildCount - 1; i >= 0; i--)
            {
                if (GetChildAt(i) is IVisualElementRenderer renderer && !children.Contains(renderer.Element))
                {
                    RemoveView(renderer.View);
                    if (Element == null || !((IElementController)Element).LogicalChildren.Contains(renderer.Element))
                    {
                        Platform.DisposeRenderer(renderer.Element);
                    }
                }
            }

            foreach (var child in children)
            {
                var renderer = Platform.GetRenderer(child);
                if (renderer == null)
                {
                    renderer = Platform.CreateRendererWithContext(child, Context);
                    Platform.SetRenderer(child, renderer);
                }

                if (renderer.View.Parent == null)
                {
                    AddView(renderer.View);
                }
            }
        }
    }

    /// <summary>
    /// Stands in for ViewRenderer: a renderer whose element is shown by one native control, its child view.
    /// </summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>, AView.IOnFocusChangeListener
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
            AutoPackage = false;
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => default;

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }

            Control = control;
            if (control != null)
            {
                AddView(control);
            }
        }

        protected override void OnRegisterEffect(PlatformEffect effect)
        {
            base.OnRegisterEffect(effect);
            effect.SetControl(Control);
        }

        /// <summary>
        /// The control's focus becomes the element's.
        /// </summary>
        void AView.IOnFocusChangeListener.OnFocusChange(AView v, bool hasFocus) =>
            ((IVisualElementController)Element)?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, hasFocus);
    }

    /// <summary>
    /// Stands in for the plain ViewRenderer: a view's renderer over any native view.
    /// </summary>
    public abstract class ViewRenderer : ViewRenderer<View, AView>
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }
    }

    /// <summary>
    /// Stands in for the renderer of elements that export none (layouts and the like): a view group of their
    /// children.
    /// </summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context)
            : base(context)
        {
        }
    }

    /// <summary>
    /// Stands in for the scroll view's renderer: as on Android, the renderer is itself the scrolling view, so its
    /// effects get it as their control.
    /// </summary>
    public class ScrollViewRenderer : VisualElementRenderer<ScrollView>
    {
        public ScrollViewRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnRegisterEffect(PlatformEffect effect)
        {
            base.OnRegisterEffect(effect);
            effect.SetControl(this);
        }
    }

    /// <summary>
    /// Stands in for the page renderer: the page's view group; the page appears while the view is in a window.
    /// </summary>
    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            ((IPageController)Element)?.SendAppearing();
        }

        protected override void OnDetachedFromWindow()
        {
            ((IPageController)Element)?.SendDisappearing();
            base.OnDetachedFromWindow();
        }
    }

    /// <summary>
    /// Stands in for the Android platform's effect: attached to the renderer's container and control.
    /// </summary>
    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView>
    {
    }

    public static class EffectUtilities
    {
        /// <summary>
        /// Makes the renderer the effect control provider of its new element, in place of the old one's.
        /// </summary>
        public static void RegisterEffectControlProvider(IEffectControlProvider self, IElementController oldElement, IElementController newElement)
        {
            if (oldElement != null && oldElement.EffectControlProvider == self)
            {
                oldElement.EffectControlProvider = null;
            }

            if (newElement != null)
            {
                newElement.EffectControlProvider = self;
            }
        }
    }
}
