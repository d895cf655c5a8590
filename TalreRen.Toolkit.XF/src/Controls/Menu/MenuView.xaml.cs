/*
 * A content view whose XAML content fills an observable collection of menu groups, with bindable
 * properties for separators, styles and an auto-dismiss command. When the group list is assigned,
 * the view subscribes to that collection's changes. After each change it sets itself as
 * ParentMenuView on every group, so each group can reach the view that holds it.
 */
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TalreRen.Toolkit.XF.Controls.Menu
{
	[ContentProperty(nameof(MenuGroups))]
	public partial class MenuView : ContentView
	{
		/// <summary>
		/// Typed as IList, but OnPropertyChanged hooks only an
		/// ObservableCollection&lt;MenuGroup&gt;; any other list gets no ParentMenuView wiring.
		/// </summary>
		public static readonly BindableProperty MenuGroupsProperty = BindableProperty.Create(
		nameof(MenuGroups), typeof(IList), typeof(MenuView), default(object), BindingMode.OneWay);

		public static readonly BindableProperty ShowSeparatorBetweenGroupsProperty = BindableProperty.Create(
			nameof(ShowSeparatorBetweenGroups),
			typeof(bool),
			typeof(MenuView),
			true,
			BindingMode.OneWay);

		public static readonly BindableProperty SeparatorBoxViewStyleProperty = BindableProperty.Create(nameof(SeparatorBoxViewStyle), typeof(Style), typeof(MenuView), default(Style), BindingMode.OneWay);

		public static readonly BindableProperty AutoDismissMenuCommandProperty = BindableProperty.Create(nameof(AutoDismissMenuCommand), typeof(ICommand), typeof(MenuView), default(ICommand), BindingMode.OneWay);

		public static readonly BindableProperty AutoDismissMenuCommandParameterProperty = BindableProperty.Create(nameof(AutoDismissMenuCommandParameter), typeof(object), typeof(MenuView), default(object), BindingMode.OneWay);

		public static readonly BindableProperty MenuViewStackLayoutStyleProperty = BindableProperty.Create(nameof(MenuViewStackLayoutStyle), typeof(Style), typeof(MenuView), default(Style), BindingMode.OneWay);

		public MenuView()
		{
			// Assigned before InitializeComponent so that groups declared as XAML content are
			// added to this collection. The assignment raises OnPropertyChanged, which subscribes
			// to the collection before any group is added.
			MenuGroups = new ObservableCollection<MenuGroup>();

			InitializeComponent();
		}

		public IList MenuGroups
		{
			get { return (IList)GetValue(MenuGroupsProperty); }
			private set { SetValue(MenuGroupsProperty, value); }
		}

		public bool ShowSeparatorBetweenGroups
		{
			get { return (bool)GetValue(ShowSeparatorBetweenGroupsProperty); }
			set { SetValue(ShowSeparatorBetweenGroupsProperty, value); }
		}

		public Style SeparatorBoxViewStyle
		{
			get { return (Style)GetValue(SeparatorBoxViewStyleProperty); }
			set { SetValue(SeparatorBoxViewStyleProperty, value); }
		}

		public ICommand AutoDismissMenuCommand
		{
			get { return (ICommand)GetValue(AutoDismissMenuCommandProperty); }
			private set { SetValue(AutoDismissMenuCommandProperty, value); }
		}

		public object AutoDismissMenuCommandParameter
		{
			get { return GetValue(AutoDismissMenuCommandParameterProperty); }
			private set { SetValue(AutoDismissMenuCommandParameterProperty, value); }
		}
		public Style MenuViewStackLayoutStyle
		{
			get { return (Style)GetValue(MenuViewStackLayoutStyleProperty); }
			set { SetValue(MenuViewStackLayoutStyleProperty, value); }
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == MenuGroupsProperty.PropertyName)
			{
				if (MenuGroups is ObservableCollection<MenuGroup> items)
				{
					// Any change, whether an add, remove or reset, reruns the pass over the whole
					// list rather than only the changed items.
					items.CollectionChanged += (s, e) =>
					{
						SetGroupsMenuView();
					};
					// Covers groups already in the collection when it is assigned, since those
					// raise no CollectionChanged.
					SetGroupsMenuView();
				}
			}
		}
		void SetGroupsMenuView()
		{
			// Re-assigning a group that already points here has no further effect, so repeated
			// passes are harmless.
			if (MenuGroups is IEnumerable<MenuGroup> groupList)
			{
				foreach (var group in groupList)
				{
					group.ParentMenuView = this;
				}
			}
		}
	}
}
