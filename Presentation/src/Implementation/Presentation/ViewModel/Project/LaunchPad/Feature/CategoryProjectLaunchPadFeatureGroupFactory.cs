/*
 * Builds the launch-pad group that lists categories of profiled subcategories, each of which opens
 * an issue or process finder. CreateObservableFeatureGroups loads the subcategories asynchronously
 * from the category service and turns them into item view models with ToFeatureItemViewModels. It
 * then binds those items into a collection whose changes are applied on the main-thread scheduler.
 * The group is emitted at once with that collection, which fills in when loading completes, and
 * disposing the subscription tears down both inner subscriptions. Item commands call
 * RedirectToSubcategoryFinderAsync, which records a user event and pushes the finder that matches
 * the subcategory type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Category;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using Presentation.Extension.Entity.Category;
using Presentation.Icon;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Extension;
using Common.Reactive.Extensions;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature;

public class CategoryProjectLaunchPadFeatureGroupFactory
    : BaseProjectLaunchPadFeatureGroupFactory
{
    #region Member Variables

    private readonly IErrorTracker _errorTracker;
    private readonly ICategoryService _categoryService;
    private readonly IFontBasedIconFactory _fontBasedIconFactory;
    private readonly Func<FinderOptions?, IssueFinderViewModel> _issueFinderViewModelFactory;
    private readonly Func<FinderOptions?, ProcessFinderViewModel> _processFinderViewModelFactory;

    #endregion

    #region Constructors

    public CategoryProjectLaunchPadFeatureGroupFactory(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        INavigationService navigationService,
        Func<string, IFontBasedIcon, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureGroupDisplayType?, FeatureGroupViewModel> featureGroupViewModelFactory,
        Func<string, IFontBasedIcon, IObservable<int?>, int?, ReactiveCommand<Unit, Unit>, ReadOnlyObservableCollection<BaseFeatureItemViewModel>, FeatureItemViewModel> featureItemViewModelFactory,
        ICategoryService categoryService,
        IFontBasedIconFactory fontBasedIconFactory,
        Func<FinderOptions?, IssueFinderViewModel> issueFinderViewModelFactory,
        Func<FinderOptions?, ProcessFinderViewModel> processFinderViewModelFactory)
        : base(logger, schedulerProvider, eventTracker, navigationService, featureGroupViewModelFactory, featureItemViewModelFactory)
    {
        errorTracker.AssertNotNull(nameof(errorTracker));
        categoryService.AssertNotNull(nameof(categoryService));
        fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
        issueFinderViewModelFactory.AssertNotNull(nameof(issueFinderViewModelFactory));
        processFinderViewModelFactory.AssertNotNull(nameof(processFinderViewModelFactory));

        _errorTracker = errorTracker;
        _categoryService = categoryService;
        _fontBasedIconFactory = fontBasedIconFactory;
        _issueFinderViewModelFactory = issueFinderViewModelFactory;
        _processFinderViewModelFactory = processFinderViewModelFactory;
    }

    #endregion
    
    #region Methods 
    
    public override IObservable<IEnumerable<FeatureGroupViewModel>> CreateObservableFeatureGroups(IUser user, IProject project,
        IObservable<bool>? observationCanBeSuspended = null)
    {
        return Observable.Create<IEnumerable<FeatureGroupViewModel>>(
            obs =>
            {
                // Holds both inner subscriptions. Returning it from the Create callback ties their
                // lifetime to the outer subscriber.
                var composite = new CompositeDisposable();

                ReadOnlyObservableCollection<BaseFeatureItemViewModel> featureItemViewModel;
                // Only the synchronous wiring is guarded here. A fault raised later by the
                // asynchronous load reaches the Subscribe error handler instead. If wiring throws,
                // the group is still emitted, with an empty collection.
                try
                {
                    // Load errors go to the error tracker, never to obs, so the returned
                    // observable does not fault from here.
                    _categoryService
                        .GetAllProfiledSubcategoriesAsync()
                        .ToObservable()
                        .Select(ToFeatureItemViewModels)
                        .DisposeMany()
                        .BindToSourceList(out var categoryFeatures)
                        .Subscribe(_ => { }, ex => _errorTracker.TrackError(ex))
                        .DisposeWith(composite);

                    // Changes are moved to the main-thread scheduler before Bind applies them to
                    // bindableCategoryFeatures, the collection that is placed in the group.
                    categoryFeatures
                        .Connect()
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Bind(out var bindableCategoryFeatures)
                        .Subscribe()
                        .DisposeWith(composite);

                    featureItemViewModel = bindableCategoryFeatures;
                }
                catch (Exception ex)
                {
                    _errorTracker.TrackError(ex);
                    featureItemViewModel = new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(new ObservableCollection<BaseFeatureItemViewModel>());
                }

                // The group is emitted immediately, without waiting for the load. OnCompleted is
                // never called, so the sequence stays open until the subscriber disposes it.
                obs.OnNext(new[]
                {
                    CreateFeatureGroup(Strings.ProjectLaunchPadFeatureGroupItemsTitle,
                        MaterialDesignIconsHelper.FromCode("mdi-shape-plus")!, featureItemViewModel)
                });
                return composite;
            });
    }

    /// <summary>
    /// Groups subcategories by the Category each returns and orders the groups by that category's
    /// Sort. For example, A and B under category X and C under category Y give two category items,
    /// and X's sub-items are A and B in their Sort order. The sequence is lazy: view models and
    /// commands are created when it is enumerated, and a second enumeration creates new ones.
    /// </summary>
    private IEnumerable<BaseFeatureItemViewModel> ToFeatureItemViewModels(IEnumerable<ISubcategory> subcategories)
    {
        return subcategories
            .GroupBy(x => x.Category)
            .OrderBy(g => g.Key.Sort)
            .Select(x =>
            {
                var categoryFeatureSubItems = new ObservableCollection<BaseFeatureItemViewModel>();
                var category = x.Key;
                var _subcategories = x.ToList();
                // Declared before the command so the command's closure can read it. It is assigned
                // below, before the item is returned.
                BaseFeatureItemViewModel? categoryItem = null;
                var categoryTitle = category.Title;
                var categoryIcon = _fontBasedIconFactory.FromCode(category.Icon);
                // The command does nothing when the category has sub-items. Each group holds at
                // least one subcategory, so with no sub-items and exactly one subcategory it opens
                // that subcategory's finder directly.
                var reactiveCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    if (categoryItem.SubItems?.Any() == true) return Task.CompletedTask;
                    if (_subcategories.Count == 1)
                    {
                        var subcategory = _subcategories.FirstOrDefault();
                        if(subcategory is not null) return RedirectToSubcategoryFinderAsync(subcategory);
                    }
                    return Task.CompletedTask;
                });
                var subItems = new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(categoryFeatureSubItems);
                categoryItem = CreateFeatureItem(categoryTitle!, categoryIcon!, reactiveCommand!, subItems: subItems);
                
                // Sub-items are added unless the category holds a single subcategory with the same
                // title. For example, category X with one subcategory titled X gets no sub-items,
                // so its own command opens the finder. Had that single subcategory been titled Y,
                // it would become a sub-item and the category command would do nothing.
                if (!(_subcategories.Count == 1 && _subcategories.FirstOrDefault()!.Title == category.Title))
                {
                    // Filling the backing collection after the item is created still works,
                    // because the read-only subItems wrapper shows these additions. Sub-items
                    // follow subcategory Sort order, carry a null icon, and each opens its own
                    // subcategory's finder.
                    categoryFeatureSubItems.AddRange(_subcategories
                        .OrderBy(s => s.Sort)
                        .Select(subcategory => CreateFeatureItem(subcategory.Title!, null!,
                            ReactiveCommand.CreateFromTask(() =>
                                RedirectToSubcategoryFinderAsync(subcategory)))));
                }
                
                return categoryItem;
            });
    }

    /// <summary>
    /// Only the Issue and Process types navigate. Any other type is logged as an error, and the
    /// task completes without navigating.
    /// </summary>
    private async Task RedirectToSubcategoryFinderAsync(ISubcategory subcategory)
    {
        EventTracker.UserEvent($"Show finder for subcategory {subcategory.ToLogString()}");
        // Built before the type is checked, so the options are created even when no navigation
        // follows.
        var finderOptions = FinderOptions.From(subcategory);
        if (subcategory.SubcategoryType == SubcategoryType.Issue)
        {
            // The finder is passed as a factory lambda rather than an instance, so it is not built
            // in this method.
            await NavigationService.PushToNavigationStackAsync(() => _issueFinderViewModelFactory(finderOptions));
        }
        else if (subcategory.SubcategoryType == SubcategoryType.Process)
        {
            await NavigationService.PushToNavigationStackAsync(() => _processFinderViewModelFactory(finderOptions));
        }
        else
        {
            Logger.Error($"Cannot redirect to finder for category type {subcategory?.SubcategoryType}");
        }
    }

    #endregion
}
