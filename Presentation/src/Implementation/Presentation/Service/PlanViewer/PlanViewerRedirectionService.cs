/*
 * Opens the plan viewer by pushing a new plan viewer view model onto the main navigation stack and
 * then steering that viewer to a requested location. Each call creates its own plan viewer
 * navigation service, and the same instance is used both by the view model factory and by the
 * follow-up navigation.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.Service;
using Presentation.Contract.Service.PlanViewer;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Presentation.ViewModel.PlanViewer;
using Presentation.Extension.Service.PlanViewer;

namespace Presentation.Implementation.Presentation.Service.PlanViewer;

public class PlanViewerRedirectionService : IPlanViewerRedirectionService
{
    private readonly INavigationService _navigationService;
    private readonly Func<IPlanViewerNavigationService> _planViewerNavigationServiceFactory;
    private readonly Func<IPlanViewerNavigationService, PlanViewerViewModel> _planViewerViewModelFactory;

    public PlanViewerRedirectionService(
        INavigationService navigationService,
        Func<IPlanViewerNavigationService> planViewerNavigationServiceFactory,
        Func<IPlanViewerNavigationService, PlanViewerViewModel> planViewerViewModelFactory
    )
    {
        navigationService.AssertNotNull(nameof(navigationService));

        _navigationService = navigationService;
        _planViewerNavigationServiceFactory = planViewerNavigationServiceFactory;
        _planViewerViewModelFactory = planViewerViewModelFactory;
    }
    
    public async Task RedirectToPlanViewerAsync(NavigationInfo? navigationInfo = default)
    {
        // A fresh navigation service per call, so each pushed viewer keeps its own navigation
        // state.
        var planViewerNavigationService = _planViewerNavigationServiceFactory();
        
        await _navigationService.PushToNavigationStackAsync(
            () => _planViewerViewModelFactory(planViewerNavigationService)
        );
        
        // This runs only once the push has been awaited, and it targets the same service instance
        // given to the view model; a null navigationInfo is passed through unchanged.
        planViewerNavigationService.NavigateTo(navigationInfo);
    }
}
