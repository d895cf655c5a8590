/*
 * Hosts a plan viewer page made of a web view, a bottom sheet, a legend in the right side menu and
 * an embedded navigation page in the left side menu. InitUi ties view-model activation, side-menu
 * visibility and bottom-sheet expansion to the page's disposables. OnAddedToNavigationStack builds
 * a second subscription set that rebuilds the web view on every reload signal, and
 * OnRemovedFromNavigationStack disposes that set. Back presses go first to the legend's navigation
 * and then to the embedded page. As the local navigation delegate, the page supplies the
 * navigation page and resolved pages, and it opens or closes the left menu as the stack changes.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Windows.Input;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Xamarin.Forms.View.Activator;
using Xamarin.Forms;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.PlanViewer;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;
using Math = System.Math;
using Xamarin.CommunityToolkit.UI.Views;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Rg.Plugins.Popup.Extensions;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.Extensions;
using TalreRen.Forms.Manager;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Extensions.Views;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.PlanViewer.Control;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Legend;
using TalreRen.Forms.View.PlanViewer.Legend;

namespace TalreRen.Forms.View.PlanViewer
{
    public partial class PlanViewerContentPage : BaseContentPage<PlanViewerViewModel>, INavigationPageLocalNavigationComponentManagerDelegate
    {
        /// <summary>
        /// Holds only the subscriptions made in OnAddedToNavigationStack, apart from those passed
        /// to InitUi; it is null after the page leaves the navigation stack.
        /// </summary>
        CompositeDisposable _disposables;

        PlanViewerWebView _planViewerWebView;
        /// <summary>
        /// Read when a side menu closes; the null check makes a close before any wrapper exists do
        /// nothing.
        /// </summary>
        PlanViewerWebViewWrapper _wrapper;
        /// <summary>
        /// The legend view most recently shown; each DisplayLegend value replaces it, and the
        /// back-button handling reads its navigation stack.
        /// </summary>
        PlanViewerLegendContentView _legendContentView;

        public Func<PlanViewerControlViewModel, IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper> PlanViewerWebViewWrapperFactory { get; set; }
        /// <summary>
        /// Called each time the legend is displayed, so every display gets a fresh view; it must be
        /// set before DisplayLegend emits.
        /// </summary>
        public Func<PlanViewerLegendContentView> PlanViewerLegendContentViewFactory { get; set; }
        /// <summary>
        /// Used by Resolve, so it must be set before any embedded navigation resolves a page.
        /// </summary>
        public IViewActivatorResolver ViewActivatorResolver { get; set; }
        public ICommand CloseLeftSideViewCommand { get; private set; }

        public PlanViewerContentPage()
        {
            // Only changes the menu state; the state subscription in InitUi then hides both side
            // views.
            CloseLeftSideViewCommand = new Command(() => { SideMenuView.State = Xamarin.CommunityToolkit.UI.Views.SideMenuState.NoSideMenu; });
            InitializeComponent();

            // The search results' group headers and cells are built in code.
            SearchResultListView.GroupHeaderTemplate = CreateListViewHeaderTemplate();
            // Picks the cell template by the item's view model type, for drawing results and
            // location results.
            SearchResultListView.ItemTemplate = new TalreRen.Toolkit.XF.Core.TypedDataTemplateSelector
            {
                TypedDataTemplates =
                {
                    new System.Collections.DictionaryEntry(typeof(DrawingSearchResultItemViewModel), CreateDrawingSearchResultItemTemplate()),
                    new System.Collections.DictionaryEntry(typeof(LocationSearchResultItemViewModel), CreateLocationSearchResultItemTemplate())
                }
            };
        }

        #region Bindable properties

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty SetSafeAreaInsetForToolbarProperty = BindableProperty.Create(
            nameof(SetSafeAreaInsetForToolbar),
            typeof(bool), 
            typeof(PlanViewerContentPage), false);

        public bool SetSafeAreaInsetForToolbar
        {
            get => (bool)GetValue(SetSafeAreaInsetForToolbarProperty);
            set => SetValue(SetSafeAreaInsetForToolbarProperty, value);
        }

        #endregion

        /// <summary>
        /// WhenAnyValue also emits the current state, so this fires at subscription if no menu is
        /// open and again each time a menu closes.
        /// </summary>
        public override IObservable<Unit> ReApplyStatusBarCustomizations =>
            this.WhenAnyValue(x => x.SideMenuView.State)
                .Where(state => state == Xamarin.CommunityToolkit.UI.Views.SideMenuState.NoSideMenu)
                .Select(_ => System.Reactive.Unit.Default);

        /// <summary>
        /// True while either side menu is open; together with the property above, it suspends
        /// status bar customizations while a menu is open and reapplies them once it closes.
        /// </summary>
        public override IObservable<bool> SuspendStatusBarCustomizations =>
            this.WhenAnyValue(x => x.SideMenuView.State)
                .Select(state => state != Xamarin.CommunityToolkit.UI.Views.SideMenuState.NoSideMenu);

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Passes the lifecycle on so the hosted page also receives appearing and disappearing.
            EmbeddedPageContentView.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            EmbeddedPageContentView.OnDisappearing();
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Each new navigation view model is activated at once, and its deactivation is held in
            // a serial disposable. A replaced view model is deactivated when the next one arrives,
            // and the current one when the page disposables are disposed.
            var navigationViewModelActivationSerialDisposable = new SerialDisposable()
                .DisposeWith(disposables);
            this
                .WhenAnyValue(x => x.ViewModel.PlanViewerNavigationViewModel)
                .Subscribe(vm =>
                {
                    // Assigning to the serial disposable first disposes the previous value, so the
                    // old view model is deactivated before the new one is activated.
                    navigationViewModelActivationSerialDisposable.Disposable = Disposable
                        .Create(() => vm.Activator.Deactivate());
                    vm.Activator.Activate();
                })
                .DisposeWith(disposables);

            var searchViewModelActivationSerialDisposable = new SerialDisposable()
                .DisposeWith(disposables);

            // Used when the resource below is absent.
            var throttleTimeSpan = TimeSpan.FromMilliseconds(150);
            if (Resources.TryGetValue("NavigationBarContentInAnimationDuration", out var value))
            {
                // The resource is read as whole milliseconds; a value of 250 gives a 250 ms
                // throttle. Search activation waits until the search view model and mode have been
                // unchanged for that long.
                throttleTimeSpan = TimeSpan.FromMilliseconds((int) Convert.ChangeType(value, typeof(int)));
            }
            this
                .WhenAnyValue(
                    x => x.ViewModel.PlanViewerSearchViewModel,
                    x => x.ViewModel.Mode,
                    (vm, mode) => (vm,mode))
                .Throttle(throttleTimeSpan)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    var (vm, mode) = x;
                    if (mode != PlanViewerViewModel.PlanViewerMode.Searching)
                    {
                        // Disposable.Create runs its action only once, so repeated non-search
                        // values do not deactivate the same view model again.
                        searchViewModelActivationSerialDisposable.Disposable?.Dispose();
                    }
                    else
                    {
                        // Runs on entering Searching, and again if a new search view model arrives
                        // while still searching; in that case the previous one is deactivated
                        // first.
                        searchViewModelActivationSerialDisposable.Disposable = Disposable
                            .Create(() => vm.Activator.Deactivate());
                        vm.Activator.Activate();
                    }
                })
                .DisposeWith(disposables);

            SideMenuView
                .ObserveState()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe((state) =>
                {
                    // Only the side matching the state stays visible; NoSideMenu hides both.
                    RightSideContentView.IsVisible = state == Xamarin.CommunityToolkit.UI.Views.SideMenuState.RightSideMenu;
                    LeftSideContentView.IsVisible = state == Xamarin.CommunityToolkit.UI.Views.SideMenuState.LeftSideMenu;

                    if (state == Xamarin.CommunityToolkit.UI.Views.SideMenuState.NoSideMenu)
                    {
                        // Highlights and selections are cleared only when the plan viewer control
                        // is in Browsing.
                        if (_wrapper != null && _wrapper.ViewModel.Mode == PlanViewerControlViewModel.PlanViewerMode.Browsing)
                        {
                            _wrapper
                                .RemoveHighlightedAndSelectedObjectsAsync();
                        }
                    }
                })
                .DisposeWith(disposables);
            
            // Null values from DisplayLegend are skipped, so they neither open the menu nor
            // replace the legend.
            this
                .WhenAnyObservable(x => x.ViewModel.DisplayLegend)
                .Where(vm => vm != null)
                .Subscribe(vm =>
                {
                    _legendContentView = PlanViewerLegendContentViewFactory();
                    RightSideContentView.IsVisible = true;
                    RightSideContentView.Content = _legendContentView;
                    _legendContentView.BindingContext = vm;
                    SideMenuView.State = Xamarin.CommunityToolkit.UI.Views.SideMenuState.RightSideMenu;
                })
                .DisposeWith(disposables);
            
            // Expand the bottom sheet in any mode other than root
            this
                .WhenAnyValue(x => x.ViewModel.Mode)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe((mode) =>
                {
                    // Browsing collapses the sheet.
                    BottomSheetView.IsExpanded = mode != PlanViewerViewModel.PlanViewerMode.Browsing;
                })
                .DisposeWith(disposables);
        }

        public override void OnAddedToNavigationStack()
        {
            base.OnAddedToNavigationStack();
            
            // Disposes any earlier set, so being added again does not double the subscriptions.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            var webviewSerialDisposable = new SerialDisposable()
                .DisposeWith(_disposables);

            // Init PVWebView
            this
                .WhenAnyObservable(x => x.ViewModel.PlanViewerControlViewModel.ReloadPlanViewer)
                .StartWith(Unit.Default)
                .Subscribe(_ =>
                {
                    // The old web view is torn down before InitWebView runs, so two never exist at
                    // once.
                    webviewSerialDisposable.Disposable?.Dispose();
                    webviewSerialDisposable.Disposable = InitWebView();
                })
                .DisposeWith(_disposables);

            this
                .WhenAnyValue(x => x.ViewModel.PlanViewerControlViewModel.Drawing)
                .Select(_ => Unit.Default)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    // Any change of drawing, including the value present at subscription, closes
                    // the side menus.
                    SideMenuView.State = SideMenuState.NoSideMenu;
                })
                .DisposeWith(_disposables);

            this
                .WhenAnyValue(x => x.ViewModel.LocalNavigationComponent)
                .BindToLocationNavigationContentView(this)
                .DisposeWith(_disposables);
            
            this
                .WhenAnyValue(x => x.ViewModel.PlanViewerControlViewModel.LocalNavigationComponent)
                .BindToLocationNavigationContentView(this)
                .DisposeWith(_disposables);

            // Every state other than the left menu, including opening the right menu, clears both
            // local navigation stacks.
            SideMenuView.ObserveState()
                .Where(s => s != SideMenuState.LeftSideMenu)
                .Subscribe(_ =>
                {
                    // InvokeCommand runs the command only when it can execute.
                    Observable.Return(System.Reactive.Unit.Default)
                        .InvokeCommand(this, x => x.ViewModel.LocalNavigationComponent.ClearNavigationStackCommand);
                    Observable.Return(System.Reactive.Unit.Default)
                        .InvokeCommand(this, x => x.ViewModel.PlanViewerControlViewModel.LocalNavigationComponent.ClearNavigationStackCommand);
                })
                .DisposeWith(_disposables);
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();
            _disposables?.Dispose();
            // Nulling prevents a later add from disposing this set a second time.
            _disposables = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // The legend is handled first: a stack with one item or none closes the menu, a deeper
            // stack pops one item, and the press counts as handled.
            if (RightSideContentView.IsVisible)
            {
                if (_legendContentView?.LocalNavigationContentView is {} navigationContentView)
                {
                    if (navigationContentView.NavigationItemStack.Count() <= 1)
                    {
                        SideMenuView.State = SideMenuState.NoSideMenu;
                    }
                    else
                    {
                        navigationContentView.PopItem();
                    }
                    return true;
                }
            } 

            if (LeftSideContentView.IsVisible)
            {
                // The embedded page's own result decides whether the press is handled.
                if (EmbeddedPageContentView?.Page is {} page)
                {
                    return page.SendBackButtonPressed();
                }
            }
            
            // Reached when no side view took the press.
            return base.OnBackButtonPressed();
        }

        public NavigationPage RetrieveNavigationPage()
        {
            // Any other page is replaced by a navigation page with an empty root; later calls
            // return that same instance.
            if (EmbeddedPageContentView.Page is not NavigationPage)
            {
                var navigationPage = new NavigationPage(new ContentPage());
                EmbeddedPageContentView.Page = navigationPage;
            }
            return EmbeddedPageContentView.Page as NavigationPage;
        }
        
        public Page Resolve(INavigableViewModel viewModel)
        {
            // Only a XamarinPageViewActivator yields the resolved page; any other result gives an
            // empty Page.
            if (ViewActivatorResolver.ResolveAndActivate(viewModel) is XamarinPageViewActivator viewActivator)
            {
                return viewActivator.Page;
            }

            return new Page();
        }

        public void OnNavigationStackChanged(System.Collections.ObjectModel.ReadOnlyObservableCollection<INavigableViewModel> navigationStack)
        {
            // An empty stack hides the left view and closes the left menu if it is open, leaving a
            // right menu alone.
            if (navigationStack.Count == 0)
            {
                LeftSideContentView.IsVisible = false;
                
                if (SideMenuView.State == SideMenuState.LeftSideMenu)
                {
                    SideMenuView.State = SideMenuState.NoSideMenu;
                }
            }
            else
            {
                var maxWidth = Xamarin.Forms.Application.Current.FromResources<double>("PlanViewerLeftSideViewMaxWidth");
                var maxProportionalWidth = Xamarin.Forms.Application.Current.FromResources<double>("PlanViewerLeftSideViewMaxProportionalWidth");
                // The width is the smaller of the fixed cap and a share of the page width: with a
                // cap of 400 and a share of 0.5, a page 1000 wide gives 400 and a page 600 wide
                // gives 300.
                var width = Math.Min(maxWidth, maxProportionalWidth * this.Width);
                
                LeftSideContentView.WidthRequest = width;
                LeftSideContentView.IsVisible = true;
                
                SideMenuView.State = SideMenuState.LeftSideMenu;
            }
        }
    }
}
