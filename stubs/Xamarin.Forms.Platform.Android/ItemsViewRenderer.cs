// Stands in for the renderer Xamarin.Forms' Android platform gives a CollectionView (and any ItemsView): as its
// RecyclerView adapter does, each item gets a view made from the item template (the one a template selector picks
// for it; a grouped view's group headers from theirs) with the item as its binding context, added to the items view
// as a logical child, so it is rendered (its effects attached, its view activated) like any element shown; a
// structured items view's header and footer too (a view as it is, another object from its template). The views
// follow the items source and, grouped, each group's items: an item kept keeps its view, an item gone loses it. The
// items view's effects get the renderer's RecyclerView as their control, as on Android. Nothing is drawn or recycled.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class ItemsViewRenderer : VisualElementRenderer<ItemsView>
    {
        private readonly Dictionary<object, View> _itemViews = new Dictionary<object, View>();
        private readonly RecyclerView _recyclerView;
        private readonly List<INotifyCollectionChanged> _observedSources = new List<INotifyCollectionChanged>();

        public ItemsViewRenderer(Context context)
            : base(context)
        {
            _recyclerView = new RecyclerView(context);
            AddView(_recyclerView);
        }

        protected override void OnRegisterEffect(PlatformEffect effect)
        {
            base.OnRegisterEffect(effect);
            effect.SetControl(_recyclerView);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ItemsView> e)
        {
            base.OnElementChanged(e);
            foreach (var view in _itemViews.Values)
            {
                e.OldElement?.RemoveLogicalChild(view);
            }

            _itemViews.Clear();
            UpdateItems();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == ItemsView.ItemsSourceProperty.PropertyName || e.PropertyName == ItemsView.ItemTemplateProperty.PropertyName
                || e.PropertyName == StructuredItemsView.HeaderProperty.PropertyName || e.PropertyName == StructuredItemsView.FooterProperty.PropertyName)
            {
                UpdateItems();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Device.BeginInvokeOnMainThread(UpdateItems);

        /// <summary>
        /// The item views become those of the items (and group headers) the source holds now. One update at a time, as
        /// on Android's one UI thread: the headless dispatcher runs the app's main-thread work on the thread that posts it.
        /// </summary>
        private void UpdateItems()
        {
            lock (_itemViews)
            {
                UpdateItemsNow();
            }
        }

        private void UpdateItemsNow()
        {
            var source = Element?.ItemsSource;
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            // As Forms' grouped source does, a grouped view also follows each group's changes.
            var observed = new[] { source }.Concat(Element is GroupableItemsView { IsGrouped: true } ? items : new List<object>()).OfType<INotifyCollectionChanged>().ToList();
            foreach (var gone in _observedSources.Except(observed).ToList())
            {
                gone.CollectionChanged -= OnCollectionChanged;
                _observedSources.Remove(gone);
            }

            foreach (var added in observed.Except(_observedSources).ToList())
            {
                added.CollectionChanged += OnCollectionChanged;
                _observedSources.Add(added);
            }

            var shown = new List<(object Item, DataTemplate Template)>();
            foreach (var item in items)
            {
                if (Element is GroupableItemsView { IsGrouped: true } grouped && item is IEnumerable group)
                {
                    shown.Add((item, grouped.GroupHeaderTemplate));
                    shown.AddRange(group.Cast<object>().Select(groupItem => (groupItem, Element.ItemTemplate)));
                }
                else
                {
                    shown.Add((item, Element.ItemTemplate));
                }
            }

            if (Element is StructuredItemsView structured)
            {
                shown.Insert(0, (structured.Header, structured.HeaderTemplate));
                shown.Add((structured.Footer, structured.FooterTemplate));
            }

            foreach (var gone in _itemViews.Keys.Except(shown.Select(s => s.Item)).ToList())
            {
                Element?.RemoveLogicalChild(_itemViews[gone]);
                _itemViews.Remove(gone);
            }

            foreach (var (item, template) in shown.Where(s => s.Item != null && (s.Template != null || s.Item is View) && !_itemViews.ContainsKey(s.Item)))
            {
                var view = item as View ?? (View)(template is DataTemplateSelector selector ? selector.SelectTemplate(item, Element) : template).CreateContent();
                if (view != item)
                    view.BindingContext = item;
                _itemViews[item] = view;
                Element.AddLogicalChild(view);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _observedSources.ForEach(observed => observed.CollectionChanged -= OnCollectionChanged);
                _observedSources.Clear();
            }

            base.Dispose(disposing);
        }
    }
}
