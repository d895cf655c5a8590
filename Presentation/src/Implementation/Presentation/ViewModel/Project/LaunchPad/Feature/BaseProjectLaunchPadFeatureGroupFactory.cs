/*
 * Shared base for factories that build the launch pad's feature groups as observable sequences.
 * CreateObservableItems is the IItemFactory entry point and forwards to the abstract
 * CreateObservableFeatureGroups, which each subclass implements. Subclasses build their view
 * models through the protected helpers, which wrap the two injected delegates instead of
 * constructing view models directly. The static helpers return observables that emit one sequence
 * and then complete, for groups whose content never changes. Dependencies are checked in the
 * constructor and exposed to subclasses as read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using ReactiveUI;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature;

public abstract class BaseProjectLaunchPadFeatureGroupFactory : IItemFactory<FeatureGroupViewModel>
{
    #region Member variables
    
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IEventTracker _eventTracker;
    private readonly INavigationService _navigationService;
    /// <summary>
    /// Builds a group view model from a title, an icon, an item collection and an optional display
    /// type. Only CreateFeatureGroup calls it.
    /// </summary>
    private readonly Func<string, IFontBasedIcon, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureGroupDisplayType?, FeatureGroupViewModel> _featureGroupViewModelFactory;
    /// <summary>
    /// Builds an item view model. Its arguments come in the order title, icon, count stream,
    /// initial count, command, sub-items, which is not the order of the CreateFeatureItem
    /// parameters.
    /// </summary>
    private readonly Func<string, IFontBasedIcon, IObservable<int?>, int?, ReactiveCommand<Unit, Unit>, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureItemViewModel> _featureItemViewModelFactory;

    #endregion

    #region Properties

    protected ILogger Logger => _logger;
    protected ISchedulerProvider SchedulerProvider => _schedulerProvider;
    protected IEventTracker EventTracker => _eventTracker;
    protected INavigationService NavigationService => _navigationService;

    #endregion

    #region Constructors

    protected BaseProjectLaunchPadFeatureGroupFactory(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        INavigationService navigationService,
        Func<string, IFontBasedIcon, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureGroupDisplayType?, FeatureGroupViewModel> featureGroupViewModelFactory,
        Func<string, IFontBasedIcon, IObservable<int?>, int?, ReactiveCommand<Unit, Unit>, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureItemViewModel> featureItemViewModelFactory)
    {
        // All six dependencies are checked before any is assigned. The fields are readonly, so
        // they cannot be replaced after construction.
        logger.AssertNotNull(nameof(logger));
        schedulerProvider.AssertNotNull(nameof(schedulerProvider));
        eventTracker.AssertNotNull(nameof(eventTracker));
        navigationService.AssertNotNull(nameof(navigationService));
        featureGroupViewModelFactory.AssertNotNull(nameof(featureGroupViewModelFactory));
        featureItemViewModelFactory.AssertNotNull(nameof(featureItemViewModelFactory));

        _logger = logger;
        _schedulerProvider = schedulerProvider;
        _eventTracker = eventTracker;
        _navigationService = navigationService;
        _featureGroupViewModelFactory = featureGroupViewModelFactory;
        _featureItemViewModelFactory = featureItemViewModelFactory;
    }

    #endregion

    #region Methods
    
    /// <summary>
    /// observationCanBeSuspended is passed through unchanged; this base class never reads it.
    /// </summary>
    public IObservable<IEnumerable<FeatureGroupViewModel>> CreateObservableItems(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        => CreateObservableFeatureGroups(user, project, observationCanBeSuspended);

    public abstract IObservable<IEnumerable<FeatureGroupViewModel>> CreateObservableFeatureGroups(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null);

    protected FeatureGroupViewModel CreateFeatureGroup(string title, IFontBasedIcon icon, ReadOnlyObservableCollection<BaseFeatureItemViewModel> featureViewModels, FeatureGroupDisplayType? groupDisplayType = null)
        => _featureGroupViewModelFactory(title, icon, featureViewModels, groupDisplayType);

    /// <summary>
    /// A fixed count becomes a one-value stream. For example, a count of 5 gives
    /// Observable.Return(5) as the stream and 5 as the initial value. A null count passes null for
    /// both, so the item gets no count stream.
    /// </summary>
    protected BaseFeatureItemViewModel CreateFeatureItem(
        string title, IFontBasedIcon icon, ReactiveCommand<Unit, Unit> reactiveCommand, int? count = null, ReadOnlyObservableCollection<BaseFeatureItemViewModel>? subItems = null)
        => CreateFeatureItem(title, icon, reactiveCommand, count.HasValue ? Observable.Return(count) : null, count, subItems);

    /// <summary>
    /// Missing sub-items are replaced by a new empty read-only collection, so the item delegate
    /// never receives null sub-items. The count stream, however, may be passed on as null.
    /// </summary>
    protected BaseFeatureItemViewModel CreateFeatureItem(
        string title, IFontBasedIcon icon, ReactiveCommand<Unit, Unit> reactiveCommand, IObservable <int?>? count, int? initialCount = null, ReadOnlyObservableCollection<BaseFeatureItemViewModel>? subItems = null)
        => _featureItemViewModelFactory(title, icon, count, initialCount, reactiveCommand, subItems ?? new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(new ObservableCollection<BaseFeatureItemViewModel>()));

    /// <summary>
    /// Wraps one group in a single-element array, emits it once and completes, so subscribers see
    /// no later changes to the set of groups.
    /// </summary>
    protected IObservable<IEnumerable<FeatureGroupViewModel>> CreateStaticFeatureGroup(string title, IFontBasedIcon icon, ReadOnlyObservableCollection<BaseFeatureItemViewModel> featureViewModels, FeatureGroupDisplayType? groupDisplayType = null)
        => Observable.Return(new[] { CreateFeatureGroup(title, icon, featureViewModels, groupDisplayType) });

    /// <summary>
    /// Emits one empty sequence and completes, for factories that have no group to show.
    /// </summary>
    protected IObservable<IEnumerable<FeatureGroupViewModel>> CreateNoItemObservable()
        => Observable.Return(Enumerable.Empty<FeatureGroupViewModel>());

    #endregion
}
