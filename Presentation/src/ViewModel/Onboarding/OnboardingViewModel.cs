/*
 * The onboarding view model exposes a list of feature view models built in the background, an
 * IsLoading flag, and commands that push the login or demo-request screens. The lazy helper
 * returns the collection together with a loading observable. IsLoading reads true from the start
 * and goes false once a change set reaches the main-thread binding. The feature view models are
 * created on a thread-pool task from the provider's features through the injected factory and
 * added in a single edit. The demo command's enabled state comes from a feature flag read once, at
 * construction.
 */
namespace Presentation.ViewModel.Onboarding;

using System;
using System.Threading.Tasks;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;
using global::Common.Contract.Logger;
using global::Common.Reactive.Contract.Provider;
using Contract.EventTracking;
using Contract.ErrorTracking;
using global::Common.Extension;
using DynamicData;
using ReactiveUI;
using ReactiveUI.Validation.Contracts;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.Navigation;
using Contract.Provider;
using Extension;
using ViewModel.Demo;
using ViewModel.Authentication;

public class OnboardingViewModel : ActivableBaseViewModel
{
	private readonly INavigationService _navigationService;
    private readonly IFeatureFlagProvider _featureFlagProvider;
    private readonly IOnboardingFeatureProvider _onboardingFeatureProvider;
    private readonly Func<IOnboardingFeature, OnboardingFeatureViewModel> _onboardingFeatureViewModelFactory;
    private readonly Func<AuthenticationCompanyUrlViewModel> _loginViewModelFactory;
    private readonly Func<RequestForDemoViewModel> _requestForDemoViewModelFactory;
    private readonly Lazy<ReadOnlyObservableCollection<OnboardingFeatureViewModel>> _lazyOnboardingFeatures;
    private readonly ReactiveCommand<Unit, Unit> _demoCommand;
    private readonly ReactiveCommand<Unit, Unit> _loginCommand;

    public OnboardingViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        INavigationService navigationService,
        IFeatureFlagProvider featureFlagProvider,
        IOnboardingFeatureProvider onboardingFeatureProvider,
        Func<IOnboardingFeature, OnboardingFeatureViewModel> onboardingFeatureViewModelFactory,
        Func<AuthenticationCompanyUrlViewModel> loginViewModelFactory,
        Func<RequestForDemoViewModel> requestForDemoViewModelFactory)
        : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker)
    {
        navigationService.AssertNotNull(nameof(navigationService));
        featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
        onboardingFeatureProvider.AssertNotNull(nameof(onboardingFeatureProvider));
        onboardingFeatureViewModelFactory.AssertNotNull(nameof(onboardingFeatureViewModelFactory));
        loginViewModelFactory.AssertNotNull(nameof(loginViewModelFactory));
        requestForDemoViewModelFactory.AssertNotNull(nameof(requestForDemoViewModelFactory));

        _navigationService = navigationService;
        _featureFlagProvider = featureFlagProvider;
        _onboardingFeatureProvider = onboardingFeatureProvider;
        _onboardingFeatureViewModelFactory = onboardingFeatureViewModelFactory;
        _loginViewModelFactory = loginViewModelFactory;
        _requestForDemoViewModelFactory = requestForDemoViewModelFactory;

        (_lazyOnboardingFeatures, var loading) = CreateLazyReadOnlyObservableCollection<OnboardingFeatureViewModel>(InitFeatures);
        // StartWith comes after ObserveOn, so true is assigned synchronously on subscribe, before
        // the collection is first read and before any loading value arrives.
        loading
        .ObserveOn(SchedulerProvider.MainThreadScheduler)
        .StartWith(true)
        .BindTo(this, t => t.IsLoading)
        .DisposeWith(Disposables);

        _loginCommand = ReactiveCommand.CreateFromTask(() =>
        {
            EventTracker.UserEvent("Login");
            return _navigationService.PushToNavigationStackAsync(
                _loginViewModelFactory,
                autoDisposeViewModel: true);
        });

        // Observable.Return captures RequestForDemoEnabled once, so changing the flag later does
        // not enable or disable the command.
        _demoCommand = ReactiveCommand.CreateFromTask(() =>
        {
            EventTracker.UserEvent("Request demo");
            return _navigationService.PushToNavigationStackAsync(
                _requestForDemoViewModelFactory,
                autoDisposeViewModel: true);
        }, Observable.Return(_featureFlagProvider.RequestForDemoEnabled));
    }

    [Reactive]
    public bool IsLoading { get; private set; }

    public ReadOnlyObservableCollection<OnboardingFeatureViewModel> OnboardingFeatures => _lazyOnboardingFeatures.Value;
    public ReactiveCommand<Unit, Unit> LoginCommand => _loginCommand;
    public ReactiveCommand<Unit, Unit> DemoCommand => _demoCommand;

    /// <summary>
    /// Called by the lazy helper with the observer behind the loading stream. It returns the bound
    /// collection at once, still empty, while the items arrive later.
    /// </summary>
    private ReadOnlyObservableCollection<OnboardingFeatureViewModel> InitFeatures(IObserver<bool> loadingObserver)
    {
        loadingObserver.OnNext(true);

        var featureSourceList = new SourceList<OnboardingFeatureViewModel>();

        featureSourceList
            .Connect()
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .Bind(out var elements, 25)
            .Subscribe((_) =>
            {
                // Every change set that reaches this callback sets loading to false, on the main
                // thread after ObserveOn.
                loadingObserver.OnNext(false);
            })
            .DisposeWith(Disposables);

        // Enumerating the provider and creating the view models happens off the calling thread, so
        // the first read of OnboardingFeatures does not block on it.
        Task.Run(() =>
        {
            var vms = _onboardingFeatureProvider
                .OnboardingFeatures
                .Select(_onboardingFeatureViewModelFactory)
                .ToList();

            // A single Edit adds all items as one change set. More than 25 items are therefore
            // applied as a reset under the Bind threshold, and loading is cleared once.
            featureSourceList.Edit(l => l.AddRange(vms));
        });

        return elements;
    }
}
