/*
 * Hosts a list of TabItem objects as a tab view, with a scrollable header strip and a CarouselView
 * that shows each item's Content. ItemsSource is the one list of tabs. The view listens to its
 * CollectionChanged event, moves that subscription whenever the property is replaced, and mirrors
 * each change into the carousel. On iOS it does this through a separate collection of Content
 * views; on other platforms it gives the carousel the same collection plus a template. AddTab,
 * RemoveTab, SelectTabItem and the command all select by setting SelectedTabIndex. Each index
 * change, list replacement or collection change reruns OnSelectedTabIndexChanged, which sets the
 * IsCurrent flags and SelectedTabItem and scrolls the header strip.
 */
using TalreRen.Toolkit.XF.Controls;
using CarouselView.FormsPlugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using DynamicData;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls
{
    public partial class TabView : ContentView
    {
        #region Constructors
        public TabView()
        {
            // The command is created before InitializeComponent so it already exists when the
            // markup loads. A parameter that is not a TabItem becomes null, which SelectTabItem
            // ignores.
            SelectTabItemCommand = new Command(o => SelectTabItem(o as TabItem));

            InitializeComponent();

            // Reading ItemsSource here runs its defaultValueCreator, so this hooks the instance's
            // own empty collection. OnPropertyChanged only handles later replacements of the
            // property.
            if (ItemsSource is INotifyCollectionChanged obsNotify)
            {
                obsNotify.CollectionChanged += ItemsSource_CollectionChanged;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// The default of -1.0 is the value Xamarin.Forms uses for an unset size request, and
        /// TabContentHeight uses the same default.
        /// </summary>
        public static readonly BindableProperty TabStripHeightProperty =
            BindableProperty.Create(
                nameof(TabStripHeight),
                typeof(double),
                typeof(TabView),
                -1.0);

        public double TabStripHeight
        {
            get => (double)GetValue(TabStripHeightProperty);
            set => SetValue(TabStripHeightProperty, value);
        }

        public static readonly BindableProperty TabStripBackgroundColorProperty =
            BindableProperty.Create(
                nameof(TabStripBackgroundColor),
                typeof(Color),
                typeof(TabView),
                Color.Transparent);

        public Color TabStripBackgroundColor
        {
            get => (Color)GetValue(TabStripBackgroundColorProperty);
            set => SetValue(TabStripBackgroundColorProperty, value);
        }

        public static readonly BindableProperty TabStripSelectionIndicatorColorProperty =
            BindableProperty.Create(
                nameof(TabStripSelectionIndicatorColor),
                typeof(Color),
                typeof(TabView),
                Color.Black);

        public Color TabStripSelectionIndicatorColor
        {
            get => (Color)GetValue(TabStripSelectionIndicatorColorProperty);
            set => SetValue(TabStripSelectionIndicatorColorProperty, value);
        }

        public static readonly BindableProperty TabStripSelectionIndicatorThicknessProperty =
            BindableProperty.Create(
                nameof(TabStripSelectionIndicatorThickness),
                typeof(int),
                typeof(TabView),
                2);

        public int TabStripSelectionIndicatorThickness
        {
            get => (int)GetValue(TabStripSelectionIndicatorThicknessProperty);
            set => SetValue(TabStripSelectionIndicatorThicknessProperty, value);
        }

        public static readonly BindableProperty TabStripSpacingProperty =
            BindableProperty.Create(
                nameof(TabStripSpacing),
                typeof(int),
                typeof(TabView),
                0);

        public int TabStripSpacing
        {
            get => (int)GetValue(TabStripSpacingProperty);
            set => SetValue(TabStripSpacingProperty, value);
        }

        public static readonly BindableProperty TabStripPlacementProperty =
            BindableProperty.Create(
                nameof(TabStripPlacement),
                typeof(TabStripPlacement),
                typeof(TabView),
                TabStripPlacement.Top);

        public TabStripPlacement TabStripPlacement
        {
            get => (TabStripPlacement)GetValue(TabStripPlacementProperty);
            set => SetValue(TabStripPlacementProperty, value);
        }

        public static readonly BindableProperty TabStripAutoSelectTabItemProperty =
            BindableProperty.Create(
                nameof(TabStripAutoSelectTabItem),
                typeof(bool),
                typeof(TabView),
                true);

        public bool TabStripAutoSelectTabItem
        {
            get => (bool)GetValue(TabStripAutoSelectTabItemProperty);
            set => SetValue(TabStripAutoSelectTabItemProperty, value);
        }

        public static readonly BindableProperty ShowTabStripProperty =
            BindableProperty.Create(
                nameof(ShowTabStrip),
                typeof(bool),
                typeof(TabView),
                true);

        public bool ShowTabStrip
        {
            get => (bool)GetValue(ShowTabStripProperty);
            set => SetValue(ShowTabStripProperty, value);
        }

        public static readonly BindableProperty TabContentHeightProperty =
            BindableProperty.Create(
                nameof(TabContentHeight),
                typeof(double),
                typeof(TabView),
                -1.0);

        public double TabContentHeight
        {
            get => (double)GetValue(TabContentHeightProperty);
            set => SetValue(TabContentHeightProperty, value);
        }

        public static readonly BindableProperty IsSwipeEnabledProperty =
            BindableProperty.Create(
                nameof(IsSwipeEnabled),
                typeof(bool),
                typeof(TabView),
                true);

        public bool IsSwipeEnabled
        {
            get => (bool)GetValue(IsSwipeEnabledProperty);
            set => SetValue(IsSwipeEnabledProperty, value);
        }

        /// <summary>
        /// defaultValueCreator gives each TabView its own empty collection rather than one default
        /// instance shared by every TabView, so AddTab works without any assignment.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(ObservableCollection<TabItem>),
                typeof(TabView),
                null,
                defaultValueCreator: (_) => new ObservableCollection<TabItem>(),
                defaultBindingMode: BindingMode.OneWay);

        public ObservableCollection<TabItem> ItemsSource
        {
            get => (ObservableCollection<TabItem>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty SelectedTabIndexProperty =
            BindableProperty.Create(
                nameof(SelectedTabIndex),
                typeof(int),
                typeof(TabView),
                0);

        public int SelectedTabIndex
        {
            get => (int)GetValue(SelectedTabIndexProperty);
            set => SetValue(SelectedTabIndexProperty, value);
        }

        /// <summary>
        /// This property is OneWayToSource by default: a binding on it receives the selected tab
        /// from the view and does not drive it. Setting it directly selects nothing, so set
        /// SelectedTabIndex instead.
        /// </summary>
        public static readonly BindableProperty SelectedTabItemProperty =
            BindableProperty.Create(
                nameof(SelectedTabItem),
                typeof(TabItem),
                typeof(TabView),
                null,
                BindingMode.OneWayToSource);

        public TabItem SelectedTabItem
        {
            get => (TabItem)GetValue(SelectedTabItemProperty);
            set => SetValue(SelectedTabItemProperty, value);
        }

        /// <summary>
        /// This is also OneWayToSource with a private setter, so a binding passes the command built
        /// in the constructor out to the binding source.
        /// </summary>
        public static readonly BindableProperty SelectTabItemCommandProperty =
            BindableProperty.Create(
                nameof(SelectTabItemCommand),
                typeof(System.Windows.Input.ICommand),
                typeof(TabView),
                null,
                BindingMode.OneWayToSource);

        public System.Windows.Input.ICommand SelectTabItemCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(SelectTabItemCommandProperty);
            private set => SetValue(SelectTabItemCommandProperty, value);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// This runs before ItemsSource is replaced, while the getter still returns the old
        /// collection, so it is the only point where the old handler can be detached.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                //Unsub from previous ItemsSource
                if (ItemsSource is INotifyCollectionChanged obsNotify)
                {
                    obsNotify.CollectionChanged -= ItemsSource_CollectionChanged;
                }

                OnSelectedTabIndexChanged();
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == SelectedTabIndexProperty.PropertyName)
            {
                OnSelectedTabIndexChanged();
                return;
            }

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                //Sub to new ItemsSource
                if (ItemsSource is INotifyCollectionChanged obsNotify)
                {
                    obsNotify.CollectionChanged += ItemsSource_CollectionChanged;
                }

                // On iOS the carousel gets a new collection of the tabs' Content views, which
                // ItemsSource_CollectionChanged then keeps in step; a null ItemsSource gives an
                // empty list. Other platforms attach the carousel only on the next collection
                // change.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    CarouselView.ItemsSource = new ObservableCollection<View>(
                        ItemsSource?.Select(t => t.Content) ?? Enumerable.Empty<View>());
                }

                // Applies the current index to the new list. If the index is out of range for that
                // list, every tab is left with IsCurrent false.
                OnSelectedTabIndexChanged();
            }
        }
        #endregion

        #region Interface Method Impls
        /// <summary>
        /// Inserts only when position is in 0..Count-1; any other value, including the default -1
        /// and Count itself, appends. With three tabs, position 1 inserts between the first and
        /// second tab, and position 5 appends a fourth. The insert or add raises CollectionChanged,
        /// which syncs the carousel before the optional selection.
        /// </summary>
        public void AddTab(TabItem tab, int position = -1, bool selectNewPosition = false)
        {
            if (ItemsSource == null)
                return;

            if (position > -1 && position < ItemsSource.Count)
                ItemsSource.Insert(position, tab);
            else
                ItemsSource.Add(tab);

            // IndexOf returns the first matching index, which is the new position unless the same
            // tab object already appears earlier in the list.
            if (selectNewPosition)
                SelectedTabIndex = ItemsSource.IndexOf(tab);
        }

        /// <summary>
        /// Removes the tab at a position in 0..Count-1; any other value removes the last tab.
        /// </summary>
        public void RemoveTab(int position = -1)
        {
            if (position > -1 && position < ItemsSource.Count)
                ItemsSource.RemoveAt(position);
            else
                ItemsSource.Remove(ItemsSource.Last());

            // The index is checked against the new Count, so the tab that moved into the removed
            // slot is selected, or the new last tab when none did. With four tabs, RemoveTab(1)
            // leaves three and selects 1, RemoveTab(3) leaves three and selects 2, and RemoveTab()
            // also selects 2.
            SelectedTabIndex = position >= 0 && position < ItemsSource.Count
                ? position
                : ItemsSource.Count - 1;
        }

        /// <summary>
        /// Maps a tab object to its index. A null tab, a null list or a tab that is not in the list
        /// leaves the selection untouched. Setting the index fires OnPropertyChanged, which does
        /// the actual selection work.
        /// </summary>
        public void SelectTabItem(TabItem tabItem)
        {
            if (tabItem == null || ItemsSource == null)
                return;

            var tabIndex = ItemsSource.IndexOf(tabItem);
            if (tabIndex < 0)
                return;

            SelectedTabIndex = tabIndex;
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// The shared selection routine, called after index changes, list replacement and every
        /// collection change. It clears IsCurrent on every tab first, so afterwards only the
        /// selected tab object carries the flag.
        /// </summary>
        private void OnSelectedTabIndexChanged()
        {
            if (ItemsSource == null)
                return;

            //Unselect all items
            foreach (var t in ItemsSource)
            {
                t.IsCurrent = false;
            }

            var tabIndex = SelectedTabIndex;
            // An index outside the list, such as 3 with three tabs or -1, leaves every tab
            // unmarked and keeps SelectedTabItem at its previous value.
            if (ItemsSource.Count <= tabIndex || tabIndex < 0)
                return;

            //Select the current item
            var selectedTab = ItemsSource[tabIndex];
            selectedTab.IsCurrent = true;
            SelectedTabItem = selectedTab;

            // The header strip is checked separately from ItemsSource. If it has no child at this
            // index, the selection still stands but no scroll happens.
            if (HeaderStackLayout.Children.Count <= tabIndex)
                return;

            //Animate scroll to position of tab header item
            var headerItem = HeaderStackLayout.Children[tabIndex] as VisualElement;
            // The scroll task is not awaited, so the method returns while the animation is still
            // running.
            TabStripScrollView.ScrollToAsync(headerItem, ScrollToPosition.MakeVisible, true);
        }

        /// <summary>
        /// Keeps the carousel in step with ItemsSource after each collection change, then reapplies
        /// the selection, because inserts and removals shift which tab sits at SelectedTabIndex.
        /// </summary>
        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // If the carousel does not already hold a collection of views, a new one is
                // created and assigned before the change is applied.
                if (!(CarouselView.ItemsSource is ObservableCollection<View> observableCollection))
                {
                    observableCollection = new ObservableCollection<View>();
                    CarouselView.ItemsSource = observableCollection;
                }

                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // New Content views are inserted one after another from NewStartingIndex,
                    // keeping their order; adding two tabs at index 1 puts their views at 1 and 2.
                    var insertIndex = e.NewStartingIndex;

                    foreach (var tv in e.NewItems.Cast<TabItem>().Select(t => t.Content))
                    {
                        observableCollection.Insert(insertIndex++, tv);
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    for (int i = e.OldStartingIndex; i < e.OldStartingIndex + e.OldItems.Count; i++)
                    {
                        observableCollection.RemoveAt(i);
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    // A reset carries no item lists, so the mirror is rebuilt from the whole
                    // current ItemsSource. AddRange here is the DynamicData list extension.
                    observableCollection.Clear();
                    observableCollection.AddRange(ItemsSource.Select(t => t.Content));
                }
            }
            else
            {
                //When we initially set the ItemsSource the CarouselView only draws the 
                //first TabContent so we bind to TabItem.Content instead
                if (CarouselView.ItemsSource != ItemsSource)
                {
                    // Each TabItem is wrapped in a ContentView whose Content is bound to the
                    // item's Content property, so the carousel shows the tab's view while its
                    // items remain the TabItem objects.
                    CarouselView.ItemTemplate = new DataTemplate(() =>
                    {
                        var view = new ContentView();
                        view.SetBinding(ContentView.ContentProperty, "Content");
                        return view;
                    });

                    // After this assignment the check above fails on later changes, so the
                    // template and source are set once per ItemsSource. Replacing ItemsSource
                    // makes the check pass again on the next collection change.
                    CarouselView.ItemsSource = ItemsSource;
                }
            }

            OnSelectedTabIndexChanged();
        }
        #endregion
    }
}
