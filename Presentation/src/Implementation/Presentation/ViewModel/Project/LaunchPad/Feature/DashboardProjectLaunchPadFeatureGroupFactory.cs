/*
 * Builds a launch pad group that lists the dashboards returned by the dashboard service. Each
 * subscription fetches the dashboards once and turns that list into either no group or a single
 * group holding one parent item. That item's sub-items each open a dashboard viewer for one
 * dashboard. Navigation goes through the base class's navigation service, and the viewer is
 * created by the injected factory with options taken from the chosen dashboard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Dashboard;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Dashboard;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.ViewModel.DashboardViewer;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using ApplicationService.Contract.Navigation;
using Presentation.Resources.i18n;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature
{
    public class DashboardProjectLaunchPadFeatureGroupFactory : BaseProjectLaunchPadFeatureGroupFactory
    {
        private readonly IDashboardService _dashboardService;
        /// <summary>
        /// Creates the dashboard viewer view model from options built for one dashboard; it is
        /// invoked only when the matching sub-item's command runs.
        /// </summary>
        private readonly Func<DashboardViewerViewModel.DashboardViewerOptions?, DashboardViewerViewModel>
            _dashboardViewModelFactory;

        public DashboardProjectLaunchPadFeatureGroupFactory(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            INavigationService navigationService,
            Func<string, IFontBasedIcon, ReadOnlyObservableCollection<BaseFeatureItemViewModel>,
                FeatureGroupDisplayType?,
                FeatureGroupViewModel> featureGroupViewModelFactory,
            Func<string, IFontBasedIcon, IObservable<int?>, int?, ReactiveCommand<Unit, Unit>,
                    ReadOnlyObservableCollection<BaseFeatureItemViewModel>?,
                    FeatureItemViewModel>
                featureItemViewModelFactory,
            IDashboardService dashboardService,
            Func<DashboardViewerViewModel.DashboardViewerOptions?, DashboardViewerViewModel> dashboardViewModelFactory) : base(logger, schedulerProvider, eventTracker, navigationService, featureGroupViewModelFactory, featureItemViewModelFactory)
        {
            dashboardService.AssertNotNull(nameof(dashboardService));
            dashboardViewModelFactory.AssertNotNull(nameof(dashboardViewModelFactory));
            
            _dashboardService = dashboardService;
            _dashboardViewModelFactory = dashboardViewModelFactory;
        }
        
        public override IObservable<IEnumerable<FeatureGroupViewModel>> CreateObservableFeatureGroups(global::Business.Contract.Model.User.IUser user, global::Business.Contract.Model.Project.IProject project,
            IObservable<bool> observationCanBeSuspended = null)
        {
            // Defer postpones the service call until subscription, so each subscriber triggers its
            // own fetch instead of sharing one started when the method was called; the task-backed
            // observable yields a single list.
            return Observable.Defer(() => _dashboardService.GetDashboardsAsync().ToObservable()
                .Select(BuildFeatureGroupViewModel));
        }

        private IEnumerable<FeatureGroupViewModel
        > BuildFeatureGroupViewModel(IEnumerable<IDashboard> dashboards)
        {
            // An empty dashboard list yields an empty group sequence, so the launch pad shows no
            // dashboards group at all rather than a group with no entries.
            if (!dashboards.Any())
            {
                return Enumerable.Empty<FeatureGroupViewModel>();
            }
            
            // Sub-items are ordered by Sort ascending, so dashboards given as A (Sort 2), B (Sort
            // 0) and C (Sort 1) appear as B, C, A. Each sub-item's command captures its own
            // dashboard, so running it pushes a viewer built from DashboardViewerOptions.From for
            // exactly that dashboard. The parent item's own command does nothing.
            return new[]
            {
                CreateFeatureGroup(
                    Strings.ProjectLaunchPadFeatureGroupDashboardsTitle,
                    MaterialIconsHelper.FromCode("dashboard", true),
                    new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(new ObservableCollection<BaseFeatureItemViewModel>
                    {
                        CreateFeatureItem(Strings.ProjectLaunchPadFeatureDashboardsTitle,
                            MaterialIconsHelper.FromCode("dashboard", true),
                            ReactiveCommand.Create(() => { }),
                            null,
                            new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(
                                new ObservableCollection<BaseFeatureItemViewModel>(
                                dashboards.OrderBy(d => d.Sort)
                                    .Select(d =>
                                        CreateFeatureItem(d.Title, null,
                                            ReactiveCommand.CreateFromTask(() =>
                                                NavigationService.PushToNavigationStackAsync(
                                                    () => _dashboardViewModelFactory(
                                                        DashboardViewerViewModel
                                                            .DashboardViewerOptions.From(d)), true))
                                        )))
                            ))
                    }))
            };
        }
    }
}
