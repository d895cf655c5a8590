/*
 * A Xamarin.Forms bottom app bar built on Grid: it shows one entry per AppBarItem in Items plus an
 * optional action button, and its bindable colors, sizes and margins feed the XAML layout. Each
 * AppBarItem is wrapped in an Item and handed to the ItemContainer bindable layout, and
 * SelectedIndex sets each wrapper's IsSelected flag. A tap writes the tapped item's index back to
 * SelectedIndex. A replaced Items list, or a change inside a list that raises CollectionChanged,
 * rebuilds the wrappers. The change handler moves from the old list to the new one across
 * OnPropertyChanging and OnPropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{

	public partial class BottomAppBar : Grid
	{
		public static readonly BindableProperty AppBarColorProperty
			= BindableProperty.Create(
				propertyName: nameof(AppBarColor),
				returnType: typeof(Color),
				declaringType: typeof(BottomAppBar));

		public static readonly BindableProperty BadgeViewStyleProperty
			= BindableProperty.Create(
				propertyName: nameof(BadgeViewStyle),
				returnType: typeof(Style),
				declaringType: typeof(BottomAppBar));

		/// <summary>
		/// Two-way by default, so a tap that sets this also updates a bound view-model. The default
		/// of 0 marks the first wrapper selected whenever the wrappers are built.
		/// </summary>
		public static readonly BindableProperty SelectedIndexProperty
			= BindableProperty.Create(
				propertyName: nameof(SelectedIndex),
				returnType: typeof(int),
				declaringType: typeof(BottomAppBar),
				defaultBindingMode: BindingMode.TwoWay);

		public static readonly BindableProperty ItemColorProperty
			= BindableProperty.Create(
				propertyName: nameof(ItemColor),
				returnType: typeof(Color),
				declaringType: typeof(BottomAppBar));

		public static readonly BindableProperty ItemIconSizeProperty
			= BindableProperty.Create(
				propertyName: nameof(ItemIconSize),
				returnType: typeof(double),
				declaringType: typeof(BottomAppBar));

		public static readonly BindableProperty SelectedItemColorProperty
			= BindableProperty.Create(
				propertyName: nameof(SelectedItemColor),
				returnType: typeof(Color),
				declaringType: typeof(BottomAppBar));

		public static readonly BindableProperty SelectedItemIconSizeProperty
			= BindableProperty.Create(
				propertyName: nameof(SelectedItemIconSize),
				returnType: typeof(double),
				declaringType: typeof(BottomAppBar));

		public static readonly BindableProperty ItemContentHeightProperty
			= BindableProperty.Create(
				propertyName: nameof(ItemContentHeight),
				returnType: typeof(double),
				defaultValue: -1d,
				declaringType: typeof(BottomAppBar));

		public static readonly BindableProperty ItemContentWidthProperty
			= BindableProperty.Create(
				propertyName: nameof(ItemContentWidth),
				returnType: typeof(double),
				defaultValue: -1d,
				declaringType: typeof(BottomAppBar));

		public static readonly BindableProperty ItemContentMarginProperty
			= BindableProperty.Create(
				propertyName: nameof(ItemContentMargin),
				returnType: typeof(Thickness),
				declaringType: typeof(BottomAppBar));

		public static readonly BindableProperty AttachedActionButtonProperty
			= BindableProperty.Create(
				propertyName: nameof(AttachedActionButton),
				returnType: typeof(View),
				declaringType: typeof(BottomAppBar));

		/// <summary>
		/// The creator runs once per bar, so each instance gets its own empty ObservableCollection
		/// and bars never share one default list.
		/// </summary>
		public static readonly BindableProperty ItemsProperty
			= BindableProperty.Create(
				propertyName: nameof(Items),
				returnType: typeof(IList),
				defaultValueCreator: bindable => new ObservableCollection<AppBarItem>(),
				declaringType: typeof(BottomAppBar));

		public BottomAppBar()
		{
			// Reading Items here creates the default collection rather than assigning it. This
			// subscription is what makes adding to that collection rebuild the bar.
			if (Items is INotifyCollectionChanged collectionChanged)
			{
				collectionChanged.CollectionChanged += OnItemCollectionChanged;
			}

			// ActionButtonContainer and ItemContainer are set up by InitializeComponent, so
			// UpdateButton must come after it.
			InitializeComponent();

			UpdateButton();
		}

		public Color AppBarColor
		{
			get => (Color)GetValue(AppBarColorProperty);
			set => SetValue(AppBarColorProperty, value);
		}

		public Style BadgeViewStyle
		{
			get => (Style)GetValue(BadgeViewStyleProperty);
			set => SetValue(BadgeViewStyleProperty, value);
		}

		public int SelectedIndex
		{
			get => (int)GetValue(SelectedIndexProperty);
			set => SetValue(SelectedIndexProperty, value);
		}

		public Color ItemColor
		{
			get => (Color)GetValue(ItemColorProperty);
			set => SetValue(ItemColorProperty, value);
		}

		public double ItemIconSize
		{
			get => (double)GetValue(ItemIconSizeProperty);
			set => SetValue(ItemIconSizeProperty, value);
		}

		public Color SelectedItemColor
		{
			get => (Color)GetValue(SelectedItemColorProperty);
			set => SetValue(SelectedItemColorProperty, value);
		}

		public double ItemContentHeight
		{
			get => (double)GetValue(ItemContentHeightProperty);
			set => SetValue(ItemContentHeightProperty, value);
		}

		public double ItemContentWidth
		{
			get => (double)GetValue(ItemContentWidthProperty);
			set => SetValue(ItemContentWidthProperty, value);
		}

		public Thickness ItemContentMargin
		{
			get => (Thickness)GetValue(ItemContentMarginProperty);
			set => SetValue(ItemContentMarginProperty, value);
		}

		public double SelectedItemIconSize
		{
			get => (double)GetValue(SelectedItemIconSizeProperty);
			set => SetValue(SelectedItemIconSizeProperty, value);
		}

		public View AttachedActionButton
		{
			get => (View)GetValue(AttachedActionButtonProperty);
			set => SetValue(AttachedActionButtonProperty, value);
		}

		public IList Items
		{
			get => (IList)GetValue(ItemsProperty);
			set => SetValue(ItemsProperty, value);
		}

		/// <summary>
		/// Items still holds the outgoing list here, so the handler is detached from the old
		/// collection before the new one is attached in OnPropertyChanged.
		/// </summary>
		protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanging(propertyName);

			if (propertyName == ItemsProperty.PropertyName)
			{
				if (Items is INotifyCollectionChanged collectionChanged)
				{
					collectionChanged.CollectionChanged -= OnItemCollectionChanged;
				}
			}
		}
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			if (propertyName == AttachedActionButtonProperty.PropertyName)
			{
				UpdateButton();
			}
			else if (propertyName == ItemsProperty.PropertyName)
			{
				if (Items is INotifyCollectionChanged collectionChanged)
				{
					collectionChanged.CollectionChanged += OnItemCollectionChanged;
				}

				UpdateItemsSource();
			}
			else if (propertyName == SelectedIndexProperty.PropertyName)
			{
				UpdateSelectedItem();
			}
		}

		void UpdateButton()
		{
			ActionButtonContainer.Content = AttachedActionButton;
		}

		void UpdateItemsSource()
		{
			// Null entries and entries that are not AppBarItem are dropped, and a null Items
			// yields an empty list. For example, [a, "x", b] becomes two wrappers for a and b. New
			// wrappers are made every time, so selection has to be derived again afterwards.
			var items = Items?.Cast<object>().Where(i => i is AppBarItem).Select(i => new Item(i as AppBarItem)) ?? Enumerable.Empty<Item>();

			var list = items.ToList();

			BindableLayout.SetItemsSource(ItemContainer, list);

			UpdateSelectedItem();
		}

		void UpdateSelectedItem()
		{
			// Returns when no source has been set yet, for instance if SelectedIndex changes
			// before any items were built.
			if (BindableLayout.GetItemsSource(ItemContainer) is not IEnumerable<Item> items)
				return;

			var list = items.ToList();

			// Marks only the wrapper at SelectedIndex. If the index is out of range, say -1, or 5
			// with three wrappers, none is selected.
			for (var i = 0; i < list.Count; i++)
				list[i].IsSelected = i == SelectedIndex;
		}

		void OnItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateItemsSource();
		}

		void ItemTapped(object sender, EventArgs e)
		{
			// The tapped view's BindingContext is the Item wrapper that the item template was
			// bound to.
			if ((sender as View).BindingContext is not Item item)
				return;

			// The index is looked up in Items, not in the wrapper list. Setting SelectedIndex then
			// runs UpdateSelectedItem through OnPropertyChanged.
			var index = Items.IndexOf(item.AppBarItem);

			SelectedIndex = index;
		}

		/// <summary>
		/// Holds per-bar selection state for an AppBarItem, so the AppBarItem itself carries no
		/// selection flag. It derives from Element so it can hold a bindable property and act as
		/// the template's binding context.
		/// </summary>
		public class Item : Element
		{
			public static readonly BindableProperty IsSelectedProperty
				= BindableProperty.Create(
					propertyName: nameof(IsSelected),
					returnType: typeof(bool),
					declaringType: typeof(Item));

			readonly AppBarItem _appBarItem;
			public Item(AppBarItem appBarItem)
			{
				_appBarItem = appBarItem;
			}

			public AppBarItem AppBarItem => _appBarItem;

			public bool IsSelected
			{
				get => (bool)GetValue(IsSelectedProperty);
				set => SetValue(IsSelectedProperty, value);
			}
		}
	}
}
