/*
 * Lets the user view and change the settings for overriding the web view configuration. On first
 * activation it loads the stored settings and copies them into four bindable properties on the
 * main thread. Save packs those properties into a new settings object, stores it and pops the
 * page, while Back pops without storing. Both commands record a user event first.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Debug
{
    public class OverrideWebViewConfigurationViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IWebViewConfigurationOverridingService _webViewConfigurationOverridingService;

        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        public OverrideWebViewConfigurationViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IWebViewConfigurationOverridingService webViewConfigurationOverridingService)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            webViewConfigurationOverridingService.AssertNotNull(nameof(webViewConfigurationOverridingService));

            _navigationService = navigationService;
            _webViewConfigurationOverridingService = webViewConfigurationOverridingService;

            // The page is popped only after SaveAsync completes; if saving throws, the await stops
            // here and the page stays open.
            _saveCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Save");

                // Every field is taken from the bound properties as they stand when Save runs.
                await _webViewConfigurationOverridingService.SaveAsync(new WebViewConfigurationOverrideSettings()
                {
                    IsWebViewDebuggingEnabled = IsWebViewDebuggingEnabled,
                    OverrideWebViewConfiguration = OverrideWebViewConfiguration,
                    UseCaching = UseCaching,
                    WebViewResourceServerBaseUrl = WebViewResourceServerBaseUrl
                });

                await _navigationService.PopNavigationStackAsync();
            }).HandleException(this);

            // Pops without calling SaveAsync, so edits made on this page are not stored.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync();
            }).HandleException(this);
        }

        [Reactive] public bool OverrideWebViewConfiguration { get; set; }
        [Reactive] public bool IsWebViewDebuggingEnabled { get; set; }
        [Reactive] public string WebViewResourceServerBaseUrl { get; set; }

        [Reactive] public bool UseCaching { get; set; }

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

        /// <summary>
        /// Loading only on the first activation keeps edits made here from being overwritten when
        /// the page is activated again.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Observed on the main thread because setting the reactive properties raises change
            // notifications for the bound view. The subscription is tied to Disposables, so a
            // result that arrives after disposal is not applied.
            _webViewConfigurationOverridingService.GetSettingsAsync()
                .ToObservable()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(settings =>
                {
                    IsWebViewDebuggingEnabled = settings.IsWebViewDebuggingEnabled;
                    OverrideWebViewConfiguration = settings.OverrideWebViewConfiguration;
                    UseCaching = settings.UseCaching;
                    WebViewResourceServerBaseUrl = settings.WebViewResourceServerBaseUrl;
                }).DisposeWith(Disposables);
        }
    }
}
