using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Presentation.Contract.Helper.Permission;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Filter;
using Presentation.ViewModel.PlanViewer.Legend;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.View.PlanViewer;
using TalreRen.Forms.View.PlanViewer.Legend;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;
using static Program.Tests.Presentation.ViewModel.UnifiedSearchViewModelTests;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class PlanViewerPageTests
    {
        [Fact]
        public void ThePlanViewerPageShowsTheLegendItsViewModelAsksFor()
        {
            IssueEditPageTests.StartForms();
            foreach (var name in new[] { "Colors", "Dimensions", "Fonts", "Styles" })
                using (var reader = new System.IO.StreamReader(typeof(PlanViewerContentPage).Assembly.GetManifestResourceStream($"TalreRen.Forms.src.Resource.{name}.xaml")))
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary().LoadFromXaml(reader.ReadToEnd()));
            // The issue templates never arrive, so the legend stays empty.
            var legend = New<PlanViewerLegendViewModel>(Stub<IIssueService>.Create().Returns(nameof(IIssueService.GetAllCurrentIssueTemplateInfoAsync),
                new TaskCompletionSource<IEnumerable<IIssueTemplateInfoAggregate>>().Task).Object);
            var viewModel = New<PlanViewerViewModel>(New<PlanViewerNavigationViewModel>(), New<PlanViewerSearchViewModel>(), New<PlanViewerFilterViewModel>(),
                new Func<PlanViewerFilterViewModel, PlanViewerControlViewModel>(_ => New<PlanViewerControlViewModel>(Observable.Never<PlanViewerControlViewModel.PlacementMode>(),
                    new Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>((n, c) => Stub<IPlanViewerControlDelegate>.Create().Object))),
                new Func<PlanViewerLegendViewModel>(() => legend),
                Stub<IPermissionContextHelper>.Create().Returns(nameof(IPermissionContextHelper.CaptureContext), Stub<IConfigurableGlobalPermissionContext>.Create().Object).Object);
            var activator = new XamarinPageViewActivator<PlanViewerViewModel, PlanViewerContentPage>(
                () => new PlanViewerContentPage { PlanViewerLegendContentViewFactory = () => new PlanViewerLegendContentView() }, ActivationStrategy.ReuseInstances);

            ((IViewActivator<PlanViewerViewModel>)activator).Activate(viewModel);
            var page = (PlanViewerContentPage)activator.Page;
            page.OnWillBeAddedToNavigationStack();
            page.SendAppearing();
            viewModel.DisplayLegendCommand.Execute().Subscribe();

            Assert.Same(viewModel, page.BindingContext);
            Assert.Same(legend, page.FindByName<ContentView>("RightSideContentView").Content.BindingContext);
            Assert.Equal(SideMenuState.RightSideMenu, page.FindByName<SideMenuView>("SideMenuView").State);
        }
    }
}
