/*
 * Tests that the plan viewer page and the link-from-plan-viewer page bind to their view models
 * once they are activated and shown in a headless Forms app. StartWithPlanViewer builds a plan
 * viewer view model from stubs. PlanViewerActivator makes the activator that builds a
 * PlanViewerContentPage with a legend view factory, and Show runs the page's showing hooks. Each
 * test activates, shows, then inspects named parts of the page. The second test reuses the plan
 * viewer activator, so the link page embeds that same page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Presentation.Contract.Context;
using Presentation.Implementation.Presentation.ViewModel.Common.LocalNavigation;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Service.PlanViewer;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.LinkField.Add.Item;
using Presentation.ViewModel.Picker.Category;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Filter;
using Presentation.ViewModel.PlanViewer.Legend;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.View.LinkField.Add;
using TalreRen.Forms.View.PlanViewer;
using TalreRen.Forms.View.PlanViewer.Legend;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;
using static Program.Tests.Presentation.ViewModel.UnifiedSearchViewModelTests;

namespace Program.Tests.Views
{
    /// <summary>
    /// Sharing the InputPopupTests collection keeps xUnit from running these tests in parallel with
    /// the other classes in that collection, since each of them starts the one shared Forms
    /// application.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class PlanViewerPageTests
    {
        /// <summary>
        /// Starts Forms with the app's resource dictionaries and builds a plan viewer view model over
        /// stubs that shows the given legend. The tests dispose the view models they activate, since a
        /// view model finalized while bound would raise its changes on released bindings.
        /// </summary>
        private static PlanViewerViewModel StartWithPlanViewer(PlanViewerLegendViewModel legend)
        {
            AppTests.StartApp();
            // The same navigation component goes to both the plan viewer and its control view
            // model, so both work through one navigation.
            var navigation = New<LocalNavigationComponentWithNavigationService>();
            // The control factory ignores its filter argument, its placement stream never emits,
            // and its delegate factory returns a bare stub. The legend factory hands back the
            // given legend, which is null in the second test.
            return New<PlanViewerViewModel>(navigation, New<PlanViewerNavigationViewModel>(), New<PlanViewerSearchViewModel>(), New<PlanViewerFilterViewModel>(),
                new Func<PlanViewerFilterViewModel, PlanViewerControlViewModel>(_ => New<PlanViewerControlViewModel>(navigation, Observable.Never<PlanViewerControlViewModel.PlacementMode>(),
                    new Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>((n, c) => Stub<IPlanViewerControlDelegate>.Create().Object))),
                new Func<PlanViewerLegendViewModel>(() => legend),
                Stub<IPermissionContextHelper>.Create().Returns(nameof(IPermissionContextHelper.CaptureContext), Stub<IConfigurableGlobalPermissionContext>.Create().Object).Object);
        }

        /// <summary>
        /// Each activator builds a page whose legend factory makes a fresh
        /// PlanViewerLegendContentView, the view the first test looks for in the right side
        /// content.
        /// </summary>
        private static XamarinPageViewActivator<PlanViewerViewModel, PlanViewerContentPage> PlanViewerActivator() =>
            new(() => new PlanViewerContentPage { PlanViewerLegendContentViewFactory = () => new PlanViewerLegendContentView() }, ActivationStrategy.ReuseInstances);

        /// <summary>
        /// Calls the page's hook for joining the navigation stack before raising Appearing, the
        /// order in which a page is first added and then shown.
        /// </summary>
        private static void Show(TalreRen.Forms.View.Base.BaseContentPage page)
        {
            page.OnWillBeAddedToNavigationStack();
            page.SendAppearing();
        }

        [Fact]
        public void ThePlanViewerPageShowsTheLegendItsViewModelAsksFor()
        {
            // Its issue templates never arrive, so the legend stays empty.
            var legend = New<PlanViewerLegendViewModel>(Stub<IIssueService>.Create().Returns(nameof(IIssueService.GetAllCurrentIssueTemplateInfoAsync),
                new TaskCompletionSource<IEnumerable<IIssueTemplateInfoAggregate>>().Task).Object);
            using var viewModel = StartWithPlanViewer(legend);
            var activator = PlanViewerActivator();

            ((IViewActivator<PlanViewerViewModel>)activator).Activate(viewModel);
            // The activator exposes the page it built for the view model, and the cast gives
            // access to that page's named parts.
            var page = (PlanViewerContentPage)activator.Page;
            Show(page);
            // Execute returns a cold observable, so the command only runs once something
            // subscribes to it.
            viewModel.DisplayLegendCommand.Execute().Subscribe();

            Assert.Same(viewModel, page.BindingContext);
            // The legend reaches the page through its view model: the right side content's binding
            // context is the very instance the legend factory returned.
            Assert.Same(legend, page.FindByName<ContentView>("RightSideContentView").Content.BindingContext);
            // The side menu is left open on the right, where the legend is shown.
            Assert.Equal(SideMenuState.RightSideMenu, page.FindByName<SideMenuView>("SideMenuView").State);
        }

        [Fact]
        public void TheLinkFromPlanViewerPageEmbedsThePlanViewerAndAddsThroughItsOwnViewModel()
        {
            // Built with a null legend, since this test never opens one.
            var planViewer = StartWithPlanViewer(null);
            // The wrapper resolves item context through a task that never completes, so no
            // location context ever arrives. The plan viewer factory ignores its arguments and
            // returns the instance built above, and the picker factory uses only the collection it
            // is given.
            using var viewModel = New<LinkItemFromPlanViewerViewModel>(new LinkFieldWrapper(null, Stub<ILocationContextResolver>.Create()
                    .Returns(nameof(ILocationContextResolver.ResolveItemContextAsync), new TaskCompletionSource<ILocationContext>().Task).Object, null, null, null, null),
                new Func<ILinkItemPlanViewerEventListener, LinkFieldWrapper, IPlanViewerNavigationService, ISubcategory, ILocalNavigationComponentWithNavigationService, PlanViewerViewModel>((l, w, n, s, c) => planViewer),
                new Func<SelectedItemsViewModel>(() => New<SelectedItemsViewModel>(New<LocalNavigationComponentWithNavigationService>())),
                new Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel>(
                    (n, c, o) => New<SubcategoryPickerViewModel>(c)));
            // The plan viewer page is activated first so the link page has a page to embed.
            var planViewerActivator = PlanViewerActivator();
            ((IViewActivator<PlanViewerViewModel>)planViewerActivator).Activate(planViewer);
            // The link page's resolver stub returns that activator, so the page it embeds is the
            // one checked below.
            var activator = new XamarinPageViewActivator<LinkItemFromPlanViewerViewModel, LinkItemFromPlanViewerContentPage>(() => new LinkItemFromPlanViewerContentPage
                { ViewActivatorResolver = Stub<IViewActivatorResolver>.Create().Returns(nameof(IViewActivatorResolver.ResolveAndActivate), planViewerActivator).Object },
                ActivationStrategy.ReuseInstances);

            ((IViewActivator<LinkItemFromPlanViewerViewModel>)activator).Activate(viewModel);
            Show((LinkItemFromPlanViewerContentPage)activator.Page);

            // The add button on the embedded plan viewer page must run the link view model's add
            // command rather than a command of the plan viewer's own.
            Assert.Same(viewModel.AddItemCommand, ((PlanViewerContentPage)planViewerActivator.Page).AddItemFloatingActionButton.Command);
        }
    }
}
