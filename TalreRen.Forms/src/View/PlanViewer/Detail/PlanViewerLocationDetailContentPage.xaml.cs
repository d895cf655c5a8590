/*
 * Hosts an embedded child page area and serves as the delegate for local navigation inside this
 * location detail page. RetrieveNavigationPage lazily wraps the embedded area in a NavigationPage,
 * and Resolve turns navigable view models into pages through ViewActivatorResolver. Appearing and
 * disappearing events are forwarded to the embedded view. The binding of the view model's
 * LocalNavigationComponent exists only between being added to and removed from the navigation
 * stack.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Xamarin.Forms.View.Activator;
using Common.Extension;
using DynamicData;
using ReactiveUI;
using TalreRen.Forms.Extensions;
using TalreRen.Forms.View.Base;
using Splat;
using Xamarin.Forms;
using IViewActivatorResolver = ApplicationService.Navigation.Resolver.IViewActivatorResolver;

namespace TalreRen.Forms.View.PlanViewer.Detail
{
    public partial class PlanViewerLocationDetailContentPage : BaseContentPage<Presentation.ViewModel.PlanViewer.Detail.PlanViewerLocationDetailViewModel>, TalreRen.Forms.Manager.INavigationPageLocalNavigationComponentManagerDelegate
    {
        /// <summary>
        /// Holds only the navigation-stack-scoped binding, separately from the disposables passed
        /// to InitUi.
        /// </summary>
        private CompositeDisposable _disposables;

        /// <summary>
        /// Must be assigned before Resolve runs, since Resolve dereferences it without a null
        /// check.
        /// </summary>
        public IViewActivatorResolver ViewActivatorResolver { get; set; }

        public PlanViewerLocationDetailContentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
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

            // Shows the more-actions button when either command can execute, e.g. edit false and
            // delete true makes it visible.
            this.WhenAnyObservable(x => x.ViewModel.LocationDetailViewModel.EditCommand.CanExecute)
                .CombineLatest(this.WhenAnyObservable(x => x.ViewModel.LocationDetailViewModel.DeleteCommand.CanExecute),
                    (a, b) => (a, b))
                .Select(t => (stackable: t.a, navigationCommand: t.b)).Select(t => t.TupleToEnumerable().Cast<bool>().Any(x => x))
                .BindTo(this, x => x.MoreActionsButton.IsVisible)
                .DisposeWith(disposables);
        }

        public override void OnAddedToNavigationStack()
        {
            base.OnAddedToNavigationStack();

            // Disposing any earlier binding first keeps repeated additions from stacking duplicate
            // subscriptions.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();
            this.WhenAnyValue(x => x.ViewModel.LocalNavigationComponent)
                .BindToLocationNavigationContentView(this)
                .DisposeWith(_disposables);
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();

            _disposables?.Dispose();
            _disposables = null;
        }

        public NavigationPage RetrieveNavigationPage()
        {
            // Creates the wrapper only once; the root is an empty ContentPage without a bar, and
            // later calls reuse the same NavigationPage.
            if (EmbeddedPageContentView.Page is not NavigationPage)
            {
                var page = new ContentPage();
                NavigationPage.SetHasNavigationBar(page, false);
                var navigationPage = new NavigationPage(page);
                EmbeddedPageContentView.Page = navigationPage;
            }

            return EmbeddedPageContentView.Page as NavigationPage;
        }


        public Page Resolve(INavigableViewModel viewModel)
        {
            // Any activation result that is not a XamarinPageViewActivator falls through to a
            // blank Page.
            if (ViewActivatorResolver.ResolveAndActivate(viewModel) is XamarinPageViewActivator page)
            {
                // Read at resolve time: a stack count of 1 hides the bar, and 2 or more shows it.
                NavigationPage.SetHasNavigationBar(page.Page, ViewModel.LocalNavigationComponent.NavigationStack.Count > 1);
                return page.Page;
            }

            return new Page();
        }

        /// <summary>
        /// Stack changes are ignored, so bar visibility set in Resolve is not recomputed
        /// afterwards.
        /// </summary>
        public void OnNavigationStackChanged(ReadOnlyObservableCollection<INavigableViewModel> navigationStack)
        { }
    }
}
