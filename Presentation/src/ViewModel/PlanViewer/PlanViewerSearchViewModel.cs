/*
 * Drives the plan viewer search panel. It watches navigation to track the current drawing, loads
 * and saves a search mode through the delegate, and runs a throttled search whenever the mode or
 * the filter text changes. Each search runs as a background task through the delegate, and Switch
 * drops the output of any search that a newer input supersedes. Results replace the contents of a
 * source list that is bound to SearchResults on the main thread. Selecting a result navigates to
 * its drawing or location and clears the filter text, which triggers a fresh search while the view
 * model is active. A second input method resolves a location from raw input and either navigates
 * to it or shows an error snackbar.
 */
using ApplicationService.Contract.Message;
using Business.Contract.Model.Drawing;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension;
using Presentation.Extension.Entity.Location;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common.InputMethod;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Presentation.ViewModel.PlanViewer
{
    public class PlanViewerSearchViewModel : ActivableBaseViewModel
    {
        #region Private class

        /// <summary>
        /// Holds the current drawing as a reactive property kept off the view model's public
        /// surface; only the navigation subscription writes it.
        /// </summary>
        class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public IDrawing? CurrentDrawing { get; set; }
        }

        #endregion

        #region Private member

        readonly IConstantProvider _constantProvider;
        readonly IPlanViewerNavigationService _planViewerNavigationService;
        readonly IPlanViewerSearchViewModelDelegate _planViewerNavigationViewModelDelegate;
        readonly IInputMethod<string> _searchFilterInputMethod;
        readonly IInputMethod<string> _searchLocationFromUriInputMethod;
        readonly ISnackbarMessageService _snackbarMessageService;
        readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        readonly IPlanViewerLocationResolver _planViewerLocationResolver;
        /// <summary>
        /// Its contents are replaced wholesale each time a search yields results.
        /// </summary>
        SourceList<IGrouping<string, BaseSearchResultItemViewModel>> _searchResultSourceList;

        readonly PropertyIsolationContainer _propertyIsolationContainer;

        readonly ReadOnlyObservableCollection<IGrouping<string, BaseSearchResultItemViewModel>> _searchResults;
        readonly ReactiveCommand<Unit, Unit> _toggleSearchModeCommand;
        readonly ReactiveCommand<BaseSearchResultItemViewModel, Unit> _selectResultCommand;

        #endregion

        #region Lifecycle

        public PlanViewerSearchViewModel(ILogger logger,
                                         ISchedulerProvider schedulerProvider,
                                         IEventTracker eventTracker,
                                         IErrorTracker errorTracker,
                                         IConstantProvider constantProvider,
                                         IPlanViewerNavigationService planViewerNavigationService,
                                         IPlanViewerSearchViewModelDelegate planViewerNavigationViewModelDelegate,
                                         IInputMethod<string> searchFilterInputMethod,
                                         IInputMethod<string> searchLocationFromUriInputMethod,
                                         IPlanViewerLocationResolver planViewerLocationResolver,
                                         ISnackbarMessageService snackbarMessageService,
                                         ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            planViewerNavigationService.AssertNotNull(nameof(planViewerNavigationService));
            planViewerNavigationViewModelDelegate.AssertNotNull(nameof(planViewerNavigationViewModelDelegate));
            searchFilterInputMethod.AssertNotNull(nameof(searchFilterInputMethod));
            searchLocationFromUriInputMethod.AssertNotNull(nameof(searchLocationFromUriInputMethod));
            planViewerLocationResolver.AssertNotNull(nameof(planViewerLocationResolver));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _constantProvider = constantProvider;
            _planViewerNavigationService = planViewerNavigationService;
            _planViewerNavigationViewModelDelegate = planViewerNavigationViewModelDelegate;
            _searchFilterInputMethod = searchFilterInputMethod;
            _searchLocationFromUriInputMethod = searchLocationFromUriInputMethod;
            _planViewerLocationResolver = planViewerLocationResolver;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;

            _searchResultSourceList = new SourceList<IGrouping<string, BaseSearchResultItemViewModel>>();

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Seeded with null so subscribers get a value at once; the cast to a nullable type
            // lets the navigation stream share that element type.
            var navigationInfoBehaviorSubject = new BehaviorSubject<NavigationInfo?>(null);
            // Tied to Disposables rather than to an activation's disposables, so it is not rebuilt
            // on each activation.
            _planViewerNavigationService.NavigationObservable.Select(navigation => (NavigationInfo?)navigation).Subscribe(navigationInfoBehaviorSubject).DisposeWith(Disposables);

            navigationInfoBehaviorSubject.Subscribe(navigation =>
            {
                // Skips the null seed that is emitted before any navigation has happened.
                if (navigation == null)
                {
                    return;
                }

                // A navigation that carries no IDrawing leaves CurrentDrawing unchanged.
                if (navigation?.Drawing is IDrawing drawing)
                {
                    // Comparing ids avoids a change notification when navigation stays in the same
                    // drawing, for example moving to another location in it.
                    if (drawing.Id != _propertyIsolationContainer.CurrentDrawing?.Id)
                    {
                        _propertyIsolationContainer.CurrentDrawing = drawing;
                    }
                }
            }).DisposeWith(Disposables);

            // Bind fills _searchResults from the source list; ObserveOn moves those changes to the
            // main thread, because search results arrive from a background task.
            _searchResultSourceList.Connect().ObserveOn(SchedulerProvider.MainThreadScheduler).Bind(out _searchResults).Subscribe().DisposeWith(Disposables);

            _toggleSearchModeCommand = ReactiveCommand.Create(() =>
            {
                // Flips between Drawing and Location; a null mode, before the delegate's value has
                // loaded, becomes Location because null is not Drawing.
                var nextSearchMode = this.SearchMode == Presentation.ViewModel.PlanViewer.SearchMode.Drawing ? Presentation.ViewModel.PlanViewer.SearchMode.Location : Presentation.ViewModel.PlanViewer.SearchMode.Drawing;
                EventTracker.UserEvent($"Changing search mode to: {nextSearchMode}");
                this.SearchMode = nextSearchMode;
            });

            _selectResultCommand = ReactiveCommand.Create<BaseSearchResultItemViewModel>(result =>
            {
                // A result of any other subclass is not navigated, but it still clears the filter
                // text.
                if (result is DrawingSearchResultItemViewModel drawingSearchResultItemViewModel)
                {
                    EventTracker.UserEvent($"Navigate to {drawingSearchResultItemViewModel.Drawing}");
                    _planViewerNavigationService.NavigateTo(drawingSearchResultItemViewModel.Drawing);
                }
                else if (result is LocationSearchResultItemViewModel locationSearchResultItemViewModel)
                {
                    EventTracker.UserEvent($"Navigate to {locationSearchResultItemViewModel.Drawing}, {locationSearchResultItemViewModel.Location.ToLogString()}");
                    _planViewerNavigationService.NavigateTo(locationSearchResultItemViewModel.Drawing, locationSearchResultItemViewModel.Location);
                }

                // Clean up search
                Observable.Return(string.Empty).BindTo(this, t => t.SearchFilterText);
            });
        }

        #endregion

        #region ViewModel Injection & Activation

        /// <summary>
        /// Null until the delegate's stored mode arrives on activation; the search pipeline ignores
        /// null modes.
        /// </summary>
        [Reactive] public SearchMode? SearchMode { get; set; }

        /// <summary>
        /// These input subscriptions are made once and tied to Disposables, unlike the
        /// per-activation pipelines in WhenActivated.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // The data member of each input tuple becomes the filter text, set on the main thread
            // because SearchFilterText notifies bound views.
            _searchFilterInputMethod.Data.Subscribe(x =>
            {
                SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                {
                    var text = x.data;
                    SearchFilterText = text;
                });
            }).DisposeWith(Disposables);

            // The async lambda runs as an async void handler, so every exception is caught inside
            // it; any path that does not navigate (cancellation, an error, or a null context) ends
            // at the error snackbar.
            _searchLocationFromUriInputMethod.Data.Subscribe(async x =>
            {
                var (inputMethod, inputData) = x;
                EventTracker.UserEvent($"Searching Location using input method: {inputMethod.InputName}");
                try
                {
                    var locationContext = await _planViewerLocationResolver.ResolveLocationAsync(inputData);

                    if (locationContext != null)
                    {
                        _planViewerNavigationService.NavigateTo(locationContext.Drawing, locationContext.Location);
                        // Returning here is the only way to skip the not-found snackbar below.
                        return;
                    }
                }
                catch (OperationCanceledException)
                {
                    // nop
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }

                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(Strings.PlanViewerLocationFromInputMethodLocationNotFoundErrorMessage));
            }).DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Initial Config from Delegate
            _planViewerNavigationViewModelDelegate.GetSearchModeAsync()
                                                  .ToObservable()
                                                  .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                                  .BindTo(this, x => x.SearchMode).DisposeWith(disposables);

            // Save
            this.WhenAnyValue(x => x.SearchMode).Skip(1).Subscribe(searchMode =>
            {
                // Skip(1) drops the current value that WhenAnyValue emits on subscribe, so only
                // later changes are saved, including a loaded delegate value that differs from the
                // current one; a null mode is never saved.
                if (searchMode == null)
                {
                    return;
                }
                EventTracker.UserEvent($"Search mode set to {searchMode}");
                _planViewerNavigationViewModelDelegate.SetSearchModeAsync(searchMode!.Value);
            }).DisposeWith(disposables);

            // Searches start once a mode is known and rerun on each mode change or settled text
            // change. Throttle makes fast typing such as "abc" fire one search after a pause;
            // StartWith sends the current text at once so the first search skips the wait;
            // DistinctUntilChanged drops text equal to the previous value.
            this.WhenAnyValue(x => x.SearchMode).Where(x => x.HasValue).CombineLatest(this.WhenAnyValue(x => x.SearchFilterText)
                                                                                          .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                                                                                          .StartWith(SearchFilterText)
                                                                                          .DistinctUntilChanged(),
                                                                                     (searchMode, searchText) => new { SearchMode = searchMode, SearchText = searchText })
                    .Select(x =>
                    {
                        var searchMode = x.SearchMode;
                        // Trimmed before searching, so " door " and "door" search alike; a null
                        // text stays null.
                        var searchText = x.SearchText?.Trim();
                        SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                        {
                            SearchInProgress = true;
                        });
                        // Task.Run moves the delegate's search off the calling thread. Catch turns
                        // a failure into an empty sequence so the outer pipeline keeps running and
                        // earlier results stay in place. Switch below unsubscribes from an older
                        // search when a newer one starts, so stale results are dropped.
                        return Task.Run(async () => await _planViewerNavigationViewModelDelegate.SearchAsync(searchMode!.Value, searchText)).ToObservable()
                                   .Catch((Exception ex) =>
                                   {
                                       Logger.Error(ex.ToString());
                                       SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                                       {
                                           SearchInProgress = false;
                                       });
                                       return Observable.Empty<IReadOnlyList<IGrouping<string, BaseSearchResultItemViewModel>>>();
                                   });
                    })
                    .Switch()
                    .Subscribe(results =>
            {
                // Clearing and adding inside one Edit produces a single change set, so the bound
                // collection never shows an empty list in between.
                _searchResultSourceList.Edit(l =>
                {
                    l.Clear();
                    l.Add(results);
                });
                // SearchInProgress is cleared once a result arrives; a failed search is logged and
                // clears the flag where it is caught above, and the pipeline keeps running.
                SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                {
                    SearchInProgress = false;
                });
            }, ex => Logger.Error(ex.ToString())).DisposeWith(disposables);
        }

        #endregion

        #region View Output

        /// <summary>
        /// True while a search runs; with Switch, a superseded search never clears it, and the
        /// newer search's result or failure does that instead.
        /// </summary>
        [Reactive] public bool SearchInProgress { get; private set; }

        /// <summary>
        /// Private setter: changed only by the filter input method and by the clear after a
        /// selection.
        /// </summary>
        [Reactive] public string? SearchFilterText { get; private set; }

        public IInputMethod<string> SearchFilterInputMethod => _searchFilterInputMethod;

        public IInputMethod<string> SearchLocationFromUriInputMethod => _searchLocationFromUriInputMethod;

        /// <summary>
        /// Each element is one group of results keyed by a string; the collection changes only on
        /// the main thread.
        /// </summary>
        public ReadOnlyObservableCollection<IGrouping<string, BaseSearchResultItemViewModel>> SearchResults => _searchResults;

        public ReactiveCommand<Unit, Unit> ToggleSearchModeCommand => _toggleSearchModeCommand;

        public ReactiveCommand<BaseSearchResultItemViewModel, Unit> SelectResultCommand => _selectResultCommand;

        #endregion
    }
}
