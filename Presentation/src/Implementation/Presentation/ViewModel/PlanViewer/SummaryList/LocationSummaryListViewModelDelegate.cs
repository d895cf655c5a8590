/*
 * Backs a list of location summaries that is fixed when the delegate is built: it never allows
 * adding items or showing display settings. Selecting a location pushes a plan viewer detail page
 * for it. That page gets the plan viewer controller wrapped in a decorator, so starting to add an
 * item first pops the detail page off the navigation stack and then hands the request to the real
 * controller. All other controller calls pass straight through.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.Location.Summary;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Detail;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.PlanViewer.SummaryList;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList
{
    public class LocationSummaryListViewModelDelegate : IItemSummaryListViewModelDelegate<LocationSummaryViewModel>
    {
        private readonly INavigationService _navigationService;
        private readonly IPlanViewerController _planViewerController;
        /// <summary>
        /// Invoked lazily inside the navigation push with a new decorator around the shared
        /// controller.
        /// </summary>
        private readonly Func<INavigationService, IPlanViewerController, ILocationContext, PlanViewerLocationDetailViewModel> _planViewerLocationDetailViewModelFactory;
        /// <summary>
        /// Held as given and returned as is; nothing here copies, sorts or filters it.
        /// </summary>
        private readonly IEnumerable<LocationSummaryViewModel> _locationSummaryViewModels;

        public LocationSummaryListViewModelDelegate(
            INavigationService navigationService,
            IPlanViewerController planViewerController,
            Func<INavigationService, IPlanViewerController, ILocationContext, PlanViewerLocationDetailViewModel> planViewerLocationDetailViewModelFactory,
            IEnumerable<LocationSummaryViewModel> locationSummaryViewModels)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            planViewerController.AssertNotNull(nameof(planViewerController));
            planViewerLocationDetailViewModelFactory.AssertNotNull(nameof(planViewerLocationDetailViewModelFactory));
            locationSummaryViewModels.AssertNotNull(nameof(locationSummaryViewModels));

            _navigationService = navigationService;
            _planViewerController = planViewerController;
            _planViewerLocationDetailViewModelFactory = planViewerLocationDetailViewModelFactory;
            _locationSummaryViewModels = locationSummaryViewModels;
        }

        public IObservable<bool> CanAddItem => Observable.Return(false);

        /// <summary>
        /// Virtual so a subclass can turn display settings on; here a single false is emitted.
        /// </summary>
        public virtual IObservable<bool> CanShowDisplaySettingsItem => Observable.Return(false);

        /// <summary>
        /// Nothing to add in this list, so this completes at once; CanAddItem always reports false.
        /// </summary>
        public Task AddItemAsync()
        {
            return Task.CompletedTask;
        }

        public IObservable<IEnumerable<LocationSummaryViewModel>> ObserveSummaries()
        {
            // Emits the fixed collection once and completes, so later changes to the summaries are
            // not pushed as new emissions.
            return Observable.Return(_locationSummaryViewModels);
        }

        public void OnSummarySelected(LocationSummaryViewModel summary)
        {
            // A new decorator is made per selection, so the detail page's add-item requests go
            // through the pop-then-forward path.
            _navigationService.PushToNavigationStackAsync(() => _planViewerLocationDetailViewModelFactory(_navigationService, new PlanViewerControllerDecorator(_planViewerController, _navigationService), summary.Context));
        }

        /// <summary>
        /// Completes at once; display settings are never offered here.
        /// </summary>
        public Task ShowDisplaySettingsAsync() => Task.CompletedTask;
        
        /// <summary>
        /// Wraps a plan viewer controller for a detail page pushed on top of the plan viewer,
        /// forwarding every member to the inner controller and changing only how item adding
        /// starts.
        /// </summary>
        private class PlanViewerControllerDecorator : IPlanViewerController
        {
            private readonly IPlanViewerController _innerController;
            private readonly INavigationService _navigationService;

            public PlanViewerControllerDecorator(IPlanViewerController innerController, INavigationService navigationService)
            {
                _innerController = innerController;
                _navigationService = navigationService;
            }

            public Task<PlanViewerLocationViewModel> SelectLocationAsync(IEnumerable<string>? locationIds = null)
            {
                return _innerController.SelectLocationAsync(locationIds);
            }

            /// <summary>
            /// Returns before any work is done: the pop and the inner call run on a thread-pool
            /// task, with the inner StartAddingItem called only after the pop has finished.
            /// </summary>
            public void StartAddingItem(IPlanViewerItemCreationOptions planViewerItemCreationOptions)
            {
                Task.Run(async () =>
                {
                    await _navigationService.PopNavigationStackAsync(false);
                    _innerController.StartAddingItem(planViewerItemCreationOptions);
                });
            }

            /// <summary>
            /// Location adding and all moves are forwarded without touching the navigation stack.
            /// </summary>
            public void StartAddingLocation()
            {
                _innerController.StartAddingLocation();
            }

            public void StartMovingIssue(global::Business.Contract.Model.Issue.IIssue issue)
            {
                _innerController.StartMovingIssue(issue);
            }

            public void StartMovingLocation(global::Business.Contract.Model.Location.ILocation location)
            {
                _innerController.StartMovingLocation(location);
            }

            public void StartMovingProcess(global::Business.Contract.Model.Process.IProcess process)
            {
                _innerController.StartMovingProcess(process);
            }
        }
    }
}
