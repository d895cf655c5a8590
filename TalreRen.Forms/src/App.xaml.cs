/*
 * Sets up the Xamarin.Forms application. The constructor registers the toolkit and PDF viewer
 * resources, loads the XAML and shows a launch screen before any dependency container exists. The
 * container is built lazily by AppBootstrapper on the first read of the AppBootstrapper property,
 * and the view and application modules are placed ahead of the platform modules.
 * ShowAppDiagnosticPage reads that container, uses simple local services for any it cannot
 * resolve, and replaces the main page with a diagnostic page on the main thread.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Common.Contract.Logger;
using Common.Logger;
using Common.Reactive.Contract.Provider;
using Presentation;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.EventTracking;
using Presentation.Implementation.Common.Reactive.Provider;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Diagnostic;
using TalreRen.Forms.Controls;
using TalreRen.Forms.Implementation.Presentation.ErrorTracking;
using TalreRen.Forms.Module;
using TalreRen.Forms.Resource;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Resources.Animation;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Forms.Resource.i18n;
using TalreRen.Toolkit.XF.Resources.i18n;
using Syncfusion.SfPdfViewer.XForms;
using TalreRen.Forms.View.Diagnostic;
using Xamanimation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Locator = Splat.Locator;

namespace TalreRen.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Deferred so that the container is not built in the constructor, only when the
        /// AppBootstrapper property is first read.
        /// </summary>
        private readonly System.Lazy<AppBootstrapper> _lazyAppBootstrapper;

        public App(IEnumerable<global::Autofac.Module> platformSpecificModules = null)
        {
            // The toolkit and SyncFusion registrations run before InitializeComponent, so they are
            // in place when it loads the XAML.
            InitializeToolkitComponents();
            InitializeSyncFusionToolkitComponents();
            InitializeComponent();
            MainPage = new NavigationPage(new LaunchScreenContentPage());

            // A null argument becomes an empty sequence, so the Prepend calls below always have a
            // source.
            if (platformSpecificModules == null)
            {
                platformSpecificModules = Enumerable.Empty<global::Autofac.Module>();
            }

            _lazyAppBootstrapper = new System.Lazy<AppBootstrapper>(() =>
            {
                var appBootstrapper = new AppBootstrapper();
                // Each Prepend puts its module at the front, so InitIoc receives ViewModule first,
                // then XamarinFormsApplicationModule, then the platform modules.
                appBootstrapper.InitIoc(platformSpecificModules
                    .Prepend(new XamarinFormsApplicationModule(this))
                    .Prepend(new ViewModule()));

                return appBootstrapper;
            });
        }

        public AppBootstrapper AppBootstrapper => _lazyAppBootstrapper.Value;

        public void ShowAppDiagnosticPage()
        {
            // Reading this property builds the container on first use. If the container is null,
            // the method returns without changing the page.
            var container = AppBootstrapper.Container;
            if (container is null)
            {
                return;
            }

            // Each service is taken from the container when it is registered there. Otherwise a
            // local fallback is created, and the event and error fallbacks share this logger.
            ILogger logger;
            if (container.TryResolve(out ILoggerService loggerService))
            {
                logger = loggerService.GetLogger(nameof(AppDiagnosticViewModel));
            }
            else
            {
                logger = new ConsoleLogger(nameof(AppDiagnosticViewModel));
            }

            if (!container.TryResolve(out ISchedulerProvider schedulerProvider))
            {
                schedulerProvider = new SchedulerProvider(ReactiveUI.RxApp.MainThreadScheduler, ReactiveUI.RxApp.TaskpoolScheduler);
            }

            if (!container.TryResolve(out IEventTracker eventTracker))
            {
                eventTracker = new EventTracker(logger);
            }

            if (!container.TryResolve(out IErrorTracker errorTracker))
            {
                errorTracker = new SimpleLoggerErrorTracker(logger);
            }

            var appDiagnosticViewModel = new AppDiagnosticViewModel(logger, schedulerProvider, eventTracker, errorTracker, container);

            // The page swap is posted to the UI thread through BeginInvokeOnMainThread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var navigationPage =
                        new NavigationPage(new AppDiagnosticContentPage { ViewModel = appDiagnosticViewModel });
                    MainPage = navigationPage;
                }
                catch (System.Exception ex)
                {
                    // If building the diagnostic page throws, the current main page stays and
                    // shows the full exception text in an alert.
                    MainPage.DisplayAlert(
                        "Error", ex.ToString(),
                        Strings.ButtonCancelTitle);
                }
            });
        }

        private void InitializeToolkitComponents()
        {
            // Registers the lifecycle effect fetcher with Splat, so that ReactiveUI resolves it as
            // its view activation fetcher.
            Locator.CurrentMutable.Register(
                () => new ViewLifecycleEffectActivationFetcher(),
                typeof(ReactiveUI.IActivationForViewFetcher));
            FontIconRegistry.Instance.FontIconResolver = new FontIconResolver();
            Translator.Instance.TranslatorDelegate = ResourceManagerTranslatorDelegate.From(typeof(Strings));
            LottieAnimationEmbeddedResourceExtension.ResourceAssembly = GetType().Assembly;
            // Animation resources are looked up in this assembly under this prefix.
            LottieAnimationEmbeddedResourceExtension.ResourceIdPrefix = "TalreRen.Forms.Resource.Animation.";
        }

        private void InitializeSyncFusionToolkitComponents()
        {
            // Points the PDF viewer at this app's resource set for its interface strings.
            PdfViewerResourceManager.Manager = new System.Resources.ResourceManager(
                "TalreRen.Forms.Resource.i18n.SyncFusion.SfPdfViewer.XForms",
                typeof(TalreRen.Forms.Resource.i18n.SyncFusion_SfPdfViewer_XForms).Assembly);
        }
    }
}
