/*
 * Hosts an embedded content view whose page is a NavigationPage, which serves as the local
 * navigation area for the view model. While the page is on the navigation stack, the view model's
 * LocalNavigationComponent is observed and handed, together with this page, to
 * BindToLocationNavigationContentView. The subscription is held in a CompositeDisposable and
 * disposed on removal. As the navigation delegate, the page supplies the NavigationPage, creating
 * a placeholder one when needed, and turns navigable view models into pages through the activator
 * resolver.
 */
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Xamarin.Forms.View.Activator;
using Presentation.ViewModel.LinkField.Reference;
using ReactiveUI;
using TalreRen.Forms.Extensions;
using TalreRen.Forms.Manager;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms.View.LinkField.Reference
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinkReferenceListContentPage : BaseContentPage<LinkReferenceListViewModel>,
        INavigationPageLocalNavigationComponentManagerDelegate
    {
        /// <summary>
        /// Holds the view model binding; it is non-null only between being added to and removed
        /// from the navigation stack.
        /// </summary>
        private CompositeDisposable? _disposables;

        /// <summary>
        /// Must be set before Resolve is called, because Resolve dereferences it with the
        /// null-forgiving operator.
        /// </summary>
        public IViewActivatorResolver? ViewActivatorResolver { get; set; }

        public LinkReferenceListContentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Appearing and disappearing are forwarded so the embedded page sees the same
            // lifecycle.
            EmbeddedPageContentView.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            EmbeddedPageContentView.OnDisappearing();
        }

        public override void OnAddedToNavigationStack()
        {
            base.OnAddedToNavigationStack();

            // Disposes any earlier subscription so that a repeated add does not leave two bindings
            // live.
            _disposables?.Dispose();

            _disposables = new CompositeDisposable();

            this.WhenAnyValue(x => x.ViewModel!.LocalNavigationComponent)
                .BindToLocationNavigationContentView(this)
                .DisposeWith(_disposables);
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();

            _disposables?.Dispose();

            // Cleared so that a second removal does nothing and a later add starts fresh.
            _disposables = null;
        }

        public NavigationPage? RetrieveNavigationPage()
        {
            // An existing NavigationPage is reused; any other page, or none, is replaced.
            if (this.EmbeddedPageContentView.Page is not NavigationPage navigationPage)
            {
                // The root placeholder shows a centered activity indicator with the navigation bar
                // hidden.
                ContentPage contentPage = new ContentPage
                {
                    Content = new ActivityIndicator
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                    }
                };

                NavigationPage.SetHasNavigationBar(contentPage, false);

                navigationPage = new NavigationPage(contentPage);

                this.EmbeddedPageContentView.Page = navigationPage;
            }

            return this.EmbeddedPageContentView.Page as NavigationPage;
        }

        public Page Resolve(INavigableViewModel viewModel)
        {
            // If activation does not yield a XamarinPageViewActivator, an empty Page is returned
            // instead.
            if (ViewActivatorResolver!.ResolveAndActivate<INavigableViewModel>(viewModel)
                is XamarinPageViewActivator activatorPage)
            {
                var page = activatorPage.Page;

                NavigationPage.SetHasNavigationBar(page, false);

                return page;
            }

            return new Page();
        }

        /// <summary>
        /// This page ignores changes to the navigation stack.
        /// </summary>
        public void OnNavigationStackChanged(ReadOnlyObservableCollection<INavigableViewModel> navigationStack)
        {

        }
    }
}
