/*
 * Keeps a stack of navigation items in one list and shows the newest item in a CarouselView
 * declared in XAML. Pushing or popping changes the list and then moves the carousel's Position to
 * the last index. Bound views read the stack through a read-only wrapper, so only PushItem,
 * PopItem and ClearNavigationStack can change it. The pop command watches the list's change events
 * to decide whether it can run.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;

using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalNavigationContentView : ContentView
    {
        /// <summary>
        /// Backing list for the stack: the last element is the top item and the one the carousel
        /// shows.
        /// </summary>
        private readonly ObservableCollection<object> _navigationItemStack;
        private readonly ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>
            _popNavigationStackCommand;

        /// <summary>
        /// Holds a read-only wrapper over the backing list, so bound views see every push and pop
        /// but cannot edit the stack.
        /// </summary>
        public ReadOnlyObservableCollection<object> NavigationItemStack
        {
            get => (ReadOnlyObservableCollection<object>)GetValue(NavigationItemStackProperty);
            private set => SetValue(NavigationItemStackProperty, value);
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> PopNavigationStackCommand =>
            _popNavigationStackCommand;

        public static readonly BindableProperty NavigationItemStackProperty = BindableProperty.Create(
            nameof(NavigationItemStack),
            typeof(ReadOnlyObservableCollection<object>),
            typeof(LocalNavigationContentView)
            , defaultValue: default
            , defaultBindingMode: BindingMode.OneWay
        );

        public LocalNavigationContentView()
        {
            _navigationItemStack = new ObservableCollection<object>();
            NavigationItemStack = new ReadOnlyObservableCollection<object>(_navigationItemStack);

            // The can-execute stream turns each CollectionChanged event into a Unit and starts
            // with one, so the command has a state before any change. It is true only while more
            // than one item is stacked: after two pushes the count is 2 and the command is
            // enabled, and after one pop the count is 1 and it is disabled, so the command never
            // removes the bottom item.
            _popNavigationStackCommand = ReactiveCommand.Create(
                () => { PopItem(); },
                Observable.FromEventPattern<System.Collections.Specialized.NotifyCollectionChangedEventHandler, System.Collections.Specialized.NotifyCollectionChangedEventArgs>(
                    h => _navigationItemStack.CollectionChanged += h,
                    h => _navigationItemStack.CollectionChanged -= h
                )
                .Select(_ => System.Reactive.Unit.Default)
                .StartWith(System.Reactive.Unit.Default)
                .Select(_ =>
                    _navigationItemStack.Count > 1
                )
            );

            // InitializeComponent creates the CarouselView that ItemTemplate, PushItem and PopItem
            // use.
            InitializeComponent();
        }

        public DataTemplate ItemTemplate
        {
            get => CarouselView.ItemTemplate;
            set => CarouselView.ItemTemplate = value;
        }

        public void PushItem(object navigationItem)
        {
            _navigationItemStack.Add(navigationItem);
            // The index is read after the add, so the third push gives count 3 and position 2.
            var position = _navigationItemStack.Count - 1;
            CarouselView.Position = position;
        }

        public object PopItem()
        {
            var item = _navigationItemStack.LastOrDefault();

            // After removal, Position moves to the new last index: going from 3 items to 2 shows
            // index 1.
            _navigationItemStack.RemoveAt(_navigationItemStack.Count - 1);
            CarouselView.Position = _navigationItemStack.Count - 1;

            return item;
        }

        public void ClearNavigationStack()
        {
            // Clear raises CollectionChanged, which disables the pop command. The carousel
            // Position is not changed here.
            _navigationItemStack.Clear();
        }
    }
}
