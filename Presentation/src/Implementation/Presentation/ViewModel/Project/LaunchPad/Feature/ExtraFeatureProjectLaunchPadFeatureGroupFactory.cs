/*
 * Builds an optional Extras launch pad group of maintenance actions, each gated by its own feature
 * flag, read at the moment the group is requested. Up to three items are added: reloading
 * automation rules, toggling a background loop that reloads permissions every three seconds, and
 * running a project consistency check. The permission loop keeps its state in variables captured
 * by its command closure. Those variables are shared with a subject that is passed to the item as
 * its count, so that count reflects whether polling is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.AutomationRule;
using Business.Contract.Service.Permission;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Project;
using Presentation.Icon;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using ApplicationService.Contract.Navigation;
using Presentation.Resources.i18n;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature
{
    public class ExtraFeatureProjectLaunchPadFeatureGroupFactory : BaseFeatureFlagConditionnedProjectLaunchPadFeatureGroupFactory
    {
        /// <summary>
        /// Source of the current project, read on each permission polling tick.
        /// </summary>
        private readonly IProjectManager _projectManager;
        private readonly IPermissionService _permissionService;
        private readonly IAutomationRuleService _automationRuleService;
        /// <summary>
        /// Awaited before permission polling starts; if it throws, polling does not begin.
        /// </summary>
        private readonly Func<Task> _refreshAccessTokenTaskFactory;
        private readonly IProjectConsistencyCheckService _projectConsistencyService;

        public ExtraFeatureProjectLaunchPadFeatureGroupFactory(ILogger logger,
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
            IFeatureFlagProvider featureFlagProvider,
            IProjectManager projectManager,
            IPermissionService permissionService,
            IAutomationRuleService automationRuleService,
            Func<Task> refreshAccessTokenTaskFactory, 
            IProjectConsistencyCheckService projectConsistencyService) : base(logger, schedulerProvider, eventTracker, navigationService, featureGroupViewModelFactory, featureItemViewModelFactory, featureFlagProvider)
        {
            projectManager.AssertNotNull(nameof(projectManager));
            permissionService.AssertNotNull(nameof(permissionService));
            automationRuleService.AssertNotNull(nameof(automationRuleService));
            refreshAccessTokenTaskFactory.AssertNotNull(nameof(refreshAccessTokenTaskFactory));
            projectConsistencyService.AssertNotNull(nameof(projectConsistencyService));
            
            _projectManager = projectManager;
            _permissionService = permissionService;
            _automationRuleService = automationRuleService;
            _refreshAccessTokenTaskFactory = refreshAccessTokenTaskFactory;
            _projectConsistencyService = projectConsistencyService;
        }
        
        public override IObservable<IEnumerable<FeatureGroupViewModel>> CreateObservableFeatureGroups(IUser user, IProject project,
            IObservable<bool> observationCanBeSuspended = null)
        {
            // With all three flags off, the factory returns the base class's no-item observable
            // instead of an empty group.
            if (!FeatureFlagProvider.ManualAutomationRulesPollingEnabled
                && !FeatureFlagProvider.ManualPermissionRulesPollingEnabled
                && !FeatureFlagProvider.ProjectInconsistencyCheckEnabled)
            {
                return CreateNoItemObservable();
            }

            // Items are added in a fixed order; with only the permission and consistency flags on,
            // the group holds those two items, permission first.
            var extraFeatureItems = new ObservableCollection<BaseFeatureItemViewModel>();

            if (FeatureFlagProvider.ManualAutomationRulesPollingEnabled)
            {
                extraFeatureItems.Add(CreateAutomationRuleUpdateFeatureItem(user, project));
            }
            
            if (FeatureFlagProvider.ManualPermissionRulesPollingEnabled)
            {
                extraFeatureItems.Add(CreatePermissionRulePollingFeatureItem(user));
            }

            if (FeatureFlagProvider.ProjectInconsistencyCheckEnabled)
            {
                extraFeatureItems.Add(CreateProjectInconsistencyCheckFeatureItem(user, project));
            }

            return CreateStaticFeatureGroup(Strings.ProjectLaunchPadFeatureGroupExtrasTitle,
                MaterialDesignIconsHelper.FromCode("mdi-map", true),
                new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(extraFeatureItems));
        }
        
        /// <summary>
        /// The command captures the user and project given when the group was built, so it reloads
        /// rules for that pair even if the current project changes later.
        /// </summary>
        private BaseFeatureItemViewModel CreateAutomationRuleUpdateFeatureItem(IUser user, IProject project)
        {
            return CreateFeatureItem(
                Strings.ProjectLaunchPadFeatureUpdateAutomationRulesTitle,
                MaterialDesignIconsHelper.FromCode("mdi-robot", true),
                ReactiveCommand.CreateFromTask(async () => await _automationRuleService.ReloadAutomationRulesAsync(user, project, true)));
        }
        
        private BaseFeatureItemViewModel CreatePermissionRulePollingFeatureItem(IUser user)
        {
            // Both locals are captured by the command and live as long as the item. A non-null
            // handle means polling is active, and the subject's value, null or 1, is passed to the
            // item as its count.
            IDisposable permissionPollingHandle = null;
            var countSubject = new BehaviorSubject<int?>(null);

            return CreateFeatureItem(
                Strings.ProjectLaunchPadFeaturePollPermissionRulesTitle,
                FontAwesomeHelper.FromCode("fas fa-clipboard-check", true),
                ReactiveCommand.CreateFromTask(async () =>
                {
                    // Each execution toggles the loop. If polling is active, disposing the handle
                    // stops the interval and resets the count, then the handle is cleared and the
                    // command ends without restarting.
                    permissionPollingHandle?.Dispose();

                    if (permissionPollingHandle is not null)
                    {
                        permissionPollingHandle = null;
                        
                        return;
                    }

                    var disposable = new CompositeDisposable();
                    permissionPollingHandle = disposable;

                    // This callback is registered in the composite, so any disposal, whether from
                    // a second execution or from the loop finding no current project, puts the
                    // count back to null.
                    Disposable.Create(() => { countSubject.OnNext(null); })
                        .DisposeWith(disposable);

                    try
                    {
                        await _refreshAccessTokenTaskFactory();
                    }
                    catch
                    {
                        return;
                    }
                    
                    // The count becomes 1 only after the token refresh has succeeded, just before
                    // the loop starts.
                    countSubject.OnNext(1);
                    
                    // The interval subscription joins the same composite, so disposing the handle
                    // stops the ticks and, through the callback above, also resets the count.
                    Observable.Interval(TimeSpan.FromSeconds(3))
                        .Subscribe(async _ =>
                        {
                            // The project is read from the project manager on every tick rather
                            // than captured, so polling follows project switches; with no current
                            // project, the loop stops itself.
                            var project = _projectManager.CurrentProject;
                            if (project is null)
                            {
                                permissionPollingHandle?.Dispose();
                                return;
                            }
                            
                            // A failed reload is skipped; the next tick tries again.
                            try
                            {
                                await _permissionService.ReloadPermissionsAsync(user, project);
                            }
                            catch
                            {
                            }
                        })
                        .DisposeWith(disposable);
                }),
                countSubject
            );
        }
        
        /// <summary>
        /// As with the automation item, the check runs for the user and project captured when the
        /// group was built.
        /// </summary>
        private BaseFeatureItemViewModel CreateProjectInconsistencyCheckFeatureItem(IUser user, IProject project)
        {
            return CreateFeatureItem(
                Strings.ProjectLaunchPadFeatureCheckProjectInconsistenciesTitle,
                IcoFontHelper.FromCode("icofont-skull-danger", true, true),
                ReactiveCommand.CreateFromTask(() => _projectConsistencyService.CheckForProjectConsistencyAsync(user, project)));
        }
    }
}
