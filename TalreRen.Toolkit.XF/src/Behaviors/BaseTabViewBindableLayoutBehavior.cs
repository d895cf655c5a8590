using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// A base class for setting up the items of a TabView.
    /// </summary>
    public abstract class BaseTabViewBindableLayoutBehavior<TTabView, TTabItem> : BaseBehavior<TTabView> where TTabView : View where TTabItem : BindableObject
    {
        /// <summary>
        /// Defines the <see cref="TabItemDataTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TabItemDataTemplateProperty =
            BindableProperty.Create(nameof(TabItemDataTemplate), typeof(DataTemplate), typeof(BaseTabViewBindableLayoutBehavior<TTabView, TTabItem>));

        /// <summary>
        /// Defines the <see cref="ItemsSource"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BaseTabViewBindableLayoutBehavior<TTabView, TTabItem>));

        /// <summary>
        /// Defines the <see cref="TabLifecycleListener"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TabLifecycleListenerProperty =
            BindableProperty.Create(nameof(TabLifecycleListener), typeof(ITabLifecycleListener<TTabView, TTabItem>), typeof(BaseTabViewBindableLayoutBehavior<TTabView, TTabItem>));

        /// <summary>
        /// Gets or sets the data template for each item in the source.
        /// </summary>
        public DataTemplate TabItemDataTemplate
        {
            get => (DataTemplate)GetValue(TabItemDataTemplateProperty);
            set => SetValue(TabItemDataTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the source of items containing the data to render in the tab view.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Gets or sets our tab view lifecycle listener.
        /// </summary>
        public ITabLifecycleListener<TTabView, TTabItem> TabLifecycleListener
        {
            get => (ITabLifecycleListener<TTabView, TTabItem>)GetValue(TabLifecycleListenerProperty);
            set => SetValue(TabLifecycleListenerProperty, value);
        }

        /// <summary>
        /// Gets the tab items to dispose when updating our tab view.
        /// </summary>
        /// <returns>The tab items to dispose.</returns>
        protected abstract IEnumerable<TTabItem> GetTabItems();

        /// <summary>
        /// Adds an item to our tab view.
        /// </summary>
        /// <param name="tabItem">Tab item.</param>
        protected abstract void AddTabItem(TTabItem tabItem);

        /// <summary>
        /// Clears the added items of our tab view.
        /// </summary>
        protected abstract void ClearTabItems();

        /// <inheritdoc/>
        protected override void OnAttachedTo(TTabView bindable)
        {
            base.OnAttachedTo(bindable);
            UpdateTabView();
        }

        /// <inheritdoc/>
        protected override void OnDetachingFrom(TTabView bindable)
        {
            base.OnDetachingFrom(bindable);

            // Unsubscribes before the rebuild; the rebuild itself returns early once the behavior
            // is no longer attached.
            if (ItemsSource is INotifyCollectionChanged notifyCollectionChanged)
            {
                notifyCollectionChanged.CollectionChanged -= ItemsSourceCollectionChanged;
            }

            UpdateTabView();
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            // Runs while the old source is still the property value, which is the only point where
            // its CollectionChanged handler can be removed.
            if (propertyName == ItemsSourceProperty.PropertyName &&
                ItemsSource is INotifyCollectionChanged notifyCollectionChanged)
            {
                notifyCollectionChanged.CollectionChanged -= ItemsSourceCollectionChanged;
                UpdateTabView();
            }
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Update our content based on its new datatemplate
            if (propertyName == TabItemDataTemplateProperty.PropertyName)
            {
                UpdateTabView();
            }

            // Update our content based on the new ItemsSource
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                // Only collections that raise change notifications keep the tabs in sync; a plain
                // IEnumerable is read once per rebuild.
                if (ItemsSource is INotifyCollectionChanged notifyCollectionChanged)
                {
                    notifyCollectionChanged.CollectionChanged += ItemsSourceCollectionChanged;
                }

                UpdateTabView();
            }
        }

        private void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // If our items source changed, update our view
            UpdateTabView();
        }

        /// <summary>
        /// Rebuilds every tab from scratch on any change: removes all tabs, notifies listeners,
        /// then recreates one tab per source item.
        /// </summary>
        private void UpdateTabView()
        {
            if (!IsAttached)
            {
                return;
            }

            // Gather our previous tabs
            var tabViews = GetTabItems().ToList();

            // Clear our items
            ClearTabItems();

            // Mark every previous tab as removed
            foreach (var tabView in tabViews)
            {
                TabLifecycleListener?.OnItemRemoved(View, tabView);

                // A tab that is itself a lifecycle listener is notified in addition to the
                // behavior-level listener.
                if (tabView is ITabLifecycleListener<TTabView, TTabItem> tabTabLifecycleListener)
                {
                    tabTabLifecycleListener.OnItemRemoved(View, tabView);
                }
            }

            // Add our new tabs
            var selectedDataTemplate = TabItemDataTemplate;
            // Cast is deferred, so the source is enumerated only once, in the loop below.
            var itemsSource = ItemsSource?.Cast<object>();

            // With no template or no source, the view stays empty after the clear above.
            if (selectedDataTemplate == null || itemsSource == null)
            {
                // If no data template is set or no items source exists, just return (and have our tab cleared)
                return;
            }

            // Iterate over every object from our items source and see if we should add it to our tab
            foreach (var item in itemsSource)
            {
                // A DataTemplateSelector is resolved for each item; any other template is used as
                // is for every item.
                var dataTemplate = selectedDataTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, View) : selectedDataTemplate;
                // Content that is not a TTabItem is silently skipped, so that item gets no tab.
                if (dataTemplate.CreateContent() is TTabItem content)
                {
                    content.BindingContext = item;
                    AddTabItem(content);
                    TabLifecycleListener?.OnItemAdded(View, content);

                    if (content is ITabLifecycleListener<TTabView, TTabItem> tabTabLifecycleListener)
                    {
                        tabTabLifecycleListener.OnItemAdded(View, content);
                    }
                }
            }
        }
    }
}
