/*
 * Adds a feature flag provider to the launch-pad feature group factory base, so derived factories
 * can read flags through a protected property. It builds no groups itself;
 * CreateObservableFeatureGroups is still left abstract for subclasses to implement.
 */
using System;
using System.Collections.ObjectModel;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using ReactiveUI;
using System.Reactive;
using ApplicationService.Contract.Navigation;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature;

public abstract class BaseFeatureFlagConditionnedProjectLaunchPadFeatureGroupFactory
    : BaseProjectLaunchPadFeatureGroupFactory
{
    #region Member Variables

    /// <summary>
    /// Set once in the constructor and afterwards only read, through the FeatureFlagProvider
    /// property.
    /// </summary>
    private readonly IFeatureFlagProvider _featureFlagProvider;

    #endregion


    #region Properties

    protected IFeatureFlagProvider FeatureFlagProvider => _featureFlagProvider;

    #endregion

    #region Constructors

    /// <summary>
    /// Every shared dependency goes straight to the base constructor, which checks those itself.
    /// Only the flag provider is checked here, before it is stored.
    /// </summary>
    protected BaseFeatureFlagConditionnedProjectLaunchPadFeatureGroupFactory(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        INavigationService navigationService,
        Func<string, IFontBasedIcon, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureGroupDisplayType?, FeatureGroupViewModel> featureGroupViewModelFactory,
        Func<string, IFontBasedIcon, IObservable<int?>, int?, ReactiveCommand<Unit, Unit>, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureItemViewModel> featureItemViewModelFactory,
        IFeatureFlagProvider featureFlagProvider)
        : base(
            logger, schedulerProvider, eventTracker, navigationService, featureGroupViewModelFactory,
            featureItemViewModelFactory)
    {
        featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
        _featureFlagProvider = featureFlagProvider;
    }

    #endregion
}
