/*
 * Provides a fixed Plans group with a single item that opens the plan viewer. The group does not
 * depend on the user, project or suspension signal. It is built through the base class's static
 * group helper each time it is requested, and the item's command pushes a plan viewer onto the
 * navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using ApplicationService.Contract.Navigation;
using Presentation.Resources.i18n;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature
{
    public class PlanViewerProjectLaunchPadFeatureGroupFactory : BaseProjectLaunchPadFeatureGroupFactory
    {
        /// <summary>
        /// Passed to the navigation service as is rather than invoked here, so no plan viewer view
        /// model is created when the group is built.
        /// </summary>
        private readonly Func<PlanViewerViewModel> _planViewerViewModelFactory;

        public PlanViewerProjectLaunchPadFeatureGroupFactory(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            INavigationService navigationService,
            Func<string, IFontBasedIcon, ReadOnlyObservableCollection<BaseFeatureItemViewModel>,
                FeatureGroupDisplayType?,
                FeatureGroupViewModel> featureGroupViewModelFactory,
            Func<string, IFontBasedIcon, IObservable<int?>, int?, ReactiveCommand<Unit, Unit>,
                    ReadOnlyObservableCollection<BaseFeatureItemViewModel>?,
                    FeatureItemViewModel>
                featureItemViewModelFactory,
            Func<PlanViewerViewModel> planViewerViewModelFactory) : base(logger, schedulerProvider, eventTracker, navigationService, featureGroupViewModelFactory, featureItemViewModelFactory)
        {
            // The factory is checked before assignment, so a missing registration fails at
            // construction instead of when the item is first used.
            planViewerViewModelFactory.AssertNotNull(nameof(planViewerViewModelFactory));
            _planViewerViewModelFactory = planViewerViewModelFactory;
        }
        
        public override IObservable<IEnumerable<FeatureGroupViewModel>> CreateObservableFeatureGroups(IUser user, IProject project,
            IObservable<bool> observationCanBeSuspended = null)
        {
            // The user, project and suspension arguments are ignored; each call builds a new group
            // and item, with a fresh command bound to the same factory.
            return CreateStaticFeatureGroup(Strings.ProjectLaunchPadFeatureGroupPlansTitle,
                MaterialDesignIconsHelper.FromCode("mdi-map", true),
                new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(new ObservableCollection<BaseFeatureItemViewModel>
                {
                    CreateFeatureItem(Strings.ProjectLaunchPadFeatureViewPlansTitle, MaterialDesignIconsHelper.FromCode("mdi-map-marker-radius", true),
                        ReactiveCommand.CreateFromTask(() => NavigationService.PushToNavigationStackAsync(_planViewerViewModelFactory, true)))
                }));
        }
    }
}
