/*
 * Registers Android implementations of the app's service contracts with an Autofac
 * ContainerBuilder, mostly as singletons that are also exposed under the key "platform-specific"
 * so they can be fetched with ResolveNamed. Several registrations are factory lambdas that keep a
 * Func<Context> or a Func returning the Xamarin.Forms navigation, so the Android activity or main
 * page is looked up when the service is used rather than when it is built. On top of the base
 * registrations the module layers Autofac decorators, composites for analytics and crash
 * reporting, and lazy decorators around the Freshchat-backed tracker and support services. The
 * camera service is a runtime selector that weighs device memory and a user setting. Apart from
 * the document inbox path, which is computed while Load runs, nothing here is constructed until
 * the built container resolves it.
 */
using ApplicationService.AI.Nsfw;
using ApplicationService.Android.AR;
using ApplicationService.Android.Application;
using ApplicationService.Android.ApplicationPreferences;
using ApplicationService.Android.Authentication;
using ApplicationService.Android.Clipboard;
using ApplicationService.Android.DataInput;
using ApplicationService.Android.Device;
using ApplicationService.Android.Dialog;
using ApplicationService.Android.File;
using ApplicationService.Android.Geolocation;
using ApplicationService.Android.Helper;
using ApplicationService.Android.Media;
using ApplicationService.Android.Media.NFC;
using ApplicationService.Android.Message;
using ApplicationService.Android.Permission;
using ApplicationService.Android.Tasks;
using ApplicationService.Android.UI;
using ApplicationService.Authentication;
using ApplicationService.Contract.AI;
using ApplicationService.Contract.AR;
using ApplicationService.Contract.Application;
using ApplicationService.Contract.ApplicationPreferences;
using ApplicationService.Contract.Authentication;
using ApplicationService.Contract.Clipboard;
using ApplicationService.Contract.Connectivity;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Device;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Geolocation;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Permission;
using ApplicationService.Contract.Share;
using ApplicationService.Contract.Tasks;
using ApplicationService.Contract.UI;
using ApplicationService.DataInput;
using ApplicationService.Device;
using ApplicationService.Media;
using ApplicationService.Permission;
using ApplicationService.Share;
using ApplicationService.Support.Contract.Service;
using ApplicationService.Support.Freshchat;
using ApplicationService.Xamarin.Forms.DataInput;
using ApplicationService.Xamarin.Forms.Media;
using Autofac;
using Autofac.Core;
using Common.Contract;
using Common.Http.Contract.Handler;
using Presentation.Contract.Formatter;
using Presentation.Contract.Helper;
using Presentation.Contract.Helper.Exception;
using Presentation.Contract.Initializer;
using Presentation.Contract.NavigationTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Document;
using Presentation.Contract.Service.Drawing;
using Presentation.Contract.Service.Item.Detail;
using Presentation.Contract.Service.Project;
using Presentation.Contract.Service.Settings;
using Presentation.Extension;
using Presentation.Implementation.ApplicationService;
using Presentation.Implementation.ApplicationService.Analytics.Service;
using Presentation.Implementation.ApplicationService.Crash.Service;
using Presentation.Implementation.ApplicationService.Media;
using Presentation.Implementation.ApplicationService.Support;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.Implementation.Presentation.NavigationTracking;
using Presentation.Implementation.Presentation.Provider;
using Presentation.UI.Generic.Contract.DashboardViewer;
using Presentation.UI.Generic.Contract.FormTemplateViewer;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.Contract.ImageViewer;
using Presentation.UI.Generic.Contract.PlanViewer;
using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Forms.Droid.Config;
using TalreRen.Forms.Droid.Helper;
using TalreRen.Forms.Droid.Implementation.ApplicationService.Helper;
using TalreRen.Forms.Droid.Implementation.ApplicationService.Support;
using TalreRen.Forms.Droid.Implementation.ApplicationService.UI;
using TalreRen.Forms.Droid.Implementation.Helper;
using TalreRen.Forms.Droid.Implementation.Presentation.Helper.Exception;
using TalreRen.Forms.Droid.Implementation.Presentation.Initializer;
using TalreRen.Forms.Droid.Implementation.Presentation.NavigationTracking;
using TalreRen.Forms.Droid.Implementation.Presentation.Provider;
using TalreRen.Forms.Droid.Implementation.Presentation.Provider.Logger;
using TalreRen.Forms.Droid.Implementation.Presentation.Service.Document;
using TalreRen.Forms.Droid.Implementation.Presentation.Service.Project;
using TalreRen.Forms.Droid.Initializer;
using TalreRen.Forms.Implementation.ApplicationService.DataInput;
using TalreRen.Forms.Implementation.ApplicationService.Media;
using TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia;
using TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;
using Context = Android.Content.Context;

namespace TalreRen.Forms.Droid.Module
{
    /// <summary>
    /// Autofac module: Autofac calls Load with the builder the module was registered on, and every
    /// registration below is added then; the registered objects are only created when the built
    /// container first resolves them.
    /// </summary>
    public class AndroidApplicationModule : Autofac.Module
    {
        /// <summary>
        /// Registration order matters where Autofac picks the last registration of a service as the
        /// default for a single Resolve; decorators and composites wrap the service whatever order
        /// its registrations were added in.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Autofac.Module's own Load adds no registrations, so this call leaves the container
            // unchanged.
            base.Load(builder);

            // No lifetime is given, so this lambda runs on every resolve: it returns the activity
            // current at that moment, or the application context when no activity is current.
            // Lambdas below hold a Func<Context>, which Autofac turns into a fresh resolve on each
            // call, so they get the current activity at call time instead of one fixed when their
            // service was built.
            builder.Register(c => c.Resolve<IActivityManager>().CurrentActivity ?? Android.App.Application.Context)
                   .As<Context>();

            // One shared adapter, queried by the Context registration above each time a Context is
            // resolved; registration order between the two does not matter to Autofac.
            builder.RegisterType<XamarinEssentialActivityManagerAdapter>()
                   .As<IActivityManager>()
                   .SingleInstance();

            // Registered only as its concrete type; the five forwarding registrations below
            // resolve this same singleton, so every build-config interface reads from one object.
            builder.RegisterType<TalreRen.Forms.Droid.Config.AndroidBuildConfigProvider>()
                   .SingleInstance();

            // The forwarding lambda has no lifetime of its own, but it returns the singleton
            // above, so Resolve<IBuildConfigProvider>() and ResolveNamed with "platform-specific"
            // yield the same object. .As and .Named on one registration share one component.
            builder.Register(c => c.Resolve<TalreRen.Forms.Droid.Config.AndroidBuildConfigProvider>())
                   .As<Presentation.Contract.Provider.IBuildConfigProvider>()
                   .Named<Presentation.Contract.Provider.IBuildConfigProvider>("platform-specific");

            // Same forwarding pattern: OAuth settings come from the same provider instance as the
            // build config.
            builder.Register(c => c.Resolve<TalreRen.Forms.Droid.Config.AndroidBuildConfigProvider>())
                   .As<Presentation.Contract.Provider.IOAuthConfigProvider>()
                   .Named<Presentation.Contract.Provider.IOAuthConfigProvider>("platform-specific");
            
            // Feature flags also come from that single provider instance.
            builder.Register(c => c.Resolve<TalreRen.Forms.Droid.Config.AndroidBuildConfigProvider>())
                   .As<Presentation.Contract.Provider.IFeatureFlagProvider>()
                   .Named<Presentation.Contract.Provider.IFeatureFlagProvider>("platform-specific");
            
            // Feature preview flags, again the same provider instance.
            builder.Register(c => c.Resolve<TalreRen.Forms.Droid.Config.AndroidBuildConfigProvider>())
                   .As<Presentation.Contract.Provider.IFeaturePreviewFlagProvider>()
                   .Named<Presentation.Contract.Provider.IFeaturePreviewFlagProvider>("platform-specific");

            // The Android-only config interface, forwarded the same way so platform code sees the
            // object the shared interfaces see.
            builder.Register(c => c.Resolve<TalreRen.Forms.Droid.Config.AndroidBuildConfigProvider>())
                   .As<TalreRen.Forms.Droid.Config.IAndroidBuildConfigProvider>()
                   .Named<TalreRen.Forms.Droid.Config.IAndroidBuildConfigProvider>("platform-specific");

            // Four bootstrapper initializers share one contract. A consumer taking
            // IEnumerable<IBoostrapperAppInitializer> receives all of them in registration order,
            // while a single Resolve returns the last one added, SyncFusion. With no lifetime set,
            // each resolution builds new instances.
            builder.RegisterType<AppCenterBoostrapperAppInitializer>()
                   .As<IBoostrapperAppInitializer>();
            
            builder.RegisterType<FreshchatBootstrapperAppInitializer>()
                   .As<IBoostrapperAppInitializer>();

            builder.RegisterType<LowMemoryModeServiceManagerBoostrapperAppInitializer>()
                   .As<IBoostrapperAppInitializer>();
            
            builder.RegisterType<SyncFusionBootstrapperAppInitializer>()
                   .As<IBoostrapperAppInitializer>();

            // Same collection pattern for IAppInitializer; these three sit in the collection
            // alongside any other IAppInitializer registrations the container holds, and are
            // created anew on each resolution.
            builder.RegisterType<AppActionLocaleAppInitializer>()
                   .As<IAppInitializer>();
            
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.Initializer.ProjectSynchronizationNotificationCleanerAppInitializer>()
                   .As<IAppInitializer>();
            
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.Initializer.UserLocaleAppInitializer>()
                   .As<IAppInitializer>();

            // Autofac wraps each resolved IApplicationUIStyleService in this decorator, which
            // receives the inner service through its constructor; the inner registration is not
            // made in this module.
            builder.RegisterDecorator<ApplicationUIStyleServiceDecorator, ApplicationService.Contract.UI.IApplicationUIStyleService>();

            // Singleton, also keyed as "platform-specific"; the same pattern is used for most
            // services below.
            builder.RegisterType<AndroidAppAnnouncementProvider>()
                   .As<IAppAnnouncementProvider>()
                   .Named<IAppAnnouncementProvider>("platform-specific")
                   .SingleInstance();

            builder.RegisterType<AndroidOnboardingFeatureProvider>()
                   .As<IOnboardingFeatureProvider>()
                   .Named<IOnboardingFeatureProvider>("platform-specific")
                   .SingleInstance();

            // The credit provider is built from a stream factory rather than an open stream, so
            // the licence file is read only when the factory is called.
            builder.Register(c =>
                    {
                        // The Func is resolved once and captured by the closure; each call of it
                        // resolves Context again, so the asset is opened through whichever
                        // activity is current when credits are read.
                        Func<Android.Content.Context> contextProvider = c.Resolve<Func<Android.Content.Context>>();
                        
                        return new Presentation.Implementation.Presentation.Provider.DotnetProjectLicenseJsonLibraryCreditProvider(
                                        () =>
                                        {
                                            // Opens a new stream from the app's Assets on every
                                            // invocation; the path is relative to the Assets
                                            // folder, and Open throws if the file is absent.
                                            return contextProvider().Assets.Open("Licenses/licenses-android.json");
                                        }
                                    );
                    })
                   .As<ILibraryCreditProvider>()
                   .Named<ILibraryCreditProvider>("platform-specific")
                   .SingleInstance();

            // Singleton exception helper, also keyed for platform-specific lookup.
            builder.RegisterType<AndroidExceptionHelper>()
                   .As<IExceptionHelper>()
                   .Named<IExceptionHelper>("platform-specific")
                   .SingleInstance();
            
            // This helper's AppRootFileStoragePath also feeds the storage info service registered
            // further down.
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Helper.AndroidAppFileStorageHelper>()
                   .As<IAppFileStorageHelper>()
                   .Named<IAppFileStorageHelper>("platform-specific")
                   .SingleInstance();

            // RegisterInstance hands the container the existing static Instance, so code reading
            // FileProviderHelper.Instance directly and code resolving IFileProviderHelper use one
            // object.
            builder.RegisterInstance<TalreRen.Forms.Droid.Helper.FileProviderHelper>(TalreRen.Forms.Droid.Helper.FileProviderHelper.Instance)
                   .As<IFileProviderHelper>()
                   .Named<IFileProviderHelper>("platform-specific")
                   .SingleInstance();

            // One lifecycle manager for the whole container.
            builder.RegisterType<AndroidApplicationLifecycleManager>()
                   .As<IApplicationLifecycleManager>()
                   .Named<IApplicationLifecycleManager>("platform-specific")
                   .SingleInstance();

            // No lifetime, so each consumer gets its own delegate instance.
            builder.RegisterType<NavigationTrackerDelegate>()
                   .As<INavigationTrackerDelegate>()
                   .Named<INavigationTrackerDelegate>("platform-specific");

            // Registered as its own type; the lazy decorator below names it as the implementation
            // to wrap.
            builder.RegisterType<AndroidFreshchatNavigationTracker>();
            // The decorator is handed a Lazy<INavigationTracker> instead of the tracker, so the
            // Freshchat tracker is not constructed until that Lazy's Value is read; the resulting
            // decorator is a singleton.
            builder.RegisterLazyDecorator<INavigationTracker, 
                                          AndroidFreshchatNavigationTracker, 
                                          LazyNavigationTrackerDecorator>((Lazy<INavigationTracker> lazyInstance) =>
                                          {
                                              return new LazyNavigationTrackerDecorator(lazyInstance);
                                          })
                   .SingleInstance();

            // The classifier's constructor parameter of type Func<Stream> is filled by the
            // ResolvedParameter below; any other parameters are resolved from the container as
            // usual.
            builder.RegisterType<OnnxNsfwClassificationService>()
                   .WithParameter(
                        new ResolvedParameter(
                            (p, c) => p.ParameterType == typeof(Func<Stream>),
                            (p, c) =>
                            {
                                // Captured once when the singleton is built; calling it later
                                // resolves the Context current at that time.
                                Func<Context> contextProvider = c.Resolve<Func<Context>>();

                                return new Func<Stream>(
                                           () =>
                                           {
                                               // Each invocation opens a new stream on the model
                                               // file in the app's Assets, so the classifier can
                                               // read the model again without reusing a consumed
                                               // stream.
                                               return contextProvider().Assets.Open("AiModel/nsfw.onnx");
                                           });
                            }
                        )
                    )
                   .As<INsfwClassificationService>()
                   .Named<INsfwClassificationService>("platform-specific")
                   .SingleInstance();

            // AR measurement service, singleton and keyed.
            builder.RegisterType<AndroidARMeasurementService>()
                   .As<IARMeasurementService>()
                   .Named<IARMeasurementService>("platform-specific")
                   .SingleInstance();

            // Device signature service, singleton and keyed.
            builder.RegisterType<AndroidHardwareBasedDeviceSignatureService>()
                   .As<IHardwareBasedDeviceSignatureService>()
                   .Named<IHardwareBasedDeviceSignatureService>("platform-specific")
                   .SingleInstance();
            
            // Device authentication service, singleton and keyed.
            builder.RegisterType<AndroidDeviceAuthenticationService>()
                   .As<IDeviceAuthenticationService>()
                   .Named<IDeviceAuthenticationService>("platform-specific")
                   .SingleInstance();

            // The adapter is created with new and a fixed callback address; as a singleton it
            // keeps that address for the app's lifetime.
            builder.Register(c =>
                   {
                       // Changing this literal changes the callback address every web sign-in
                       // uses.
                       return new XamarinEssentialsWebAuthenticationServiceAdapter("rdrive:/authn-callback");
                   })
                   .As<IWebAuthenticationService>()
                   .Named<IWebAuthenticationService>("platform-specific")
                   .SingleInstance();

            // Autofac composite: resolving IAnalyticsService returns CompositeAnalyticsService,
            // which receives the other IAnalyticsService registrations as a collection; none of
            // them are registered in this module.
            builder.RegisterComposite<CompositeAnalyticsService, ApplicationService.Analytics.Contract.Service.IAnalyticsService>()
                   .SingleInstance();

            // GetInstance returns the App Center service's own shared instance; SingleInstance
            // means this lambda runs once.
            builder.Register(c => ApplicationService.Crash.AppCenter.Service.AppCenterCrashReportingService.GetInstance())
                   .As<ApplicationService.Crash.Contract.Service.ICrashReportingService>()
                   .Named<ApplicationService.Crash.Contract.Service.ICrashReportingService>("platform-specific")
                   .SingleInstance();

            // One Crashlytics object serves both as a crash reporter and as the
            // ICrashlyticsLogger. Both this and the App Center registration carry the
            // "platform-specific" key, and a single ResolveNamed returns the later one,
            // Crashlytics.
            builder.RegisterType<ApplicationService.Crash.Crashlytics.Service.AndroidCrashlyticsCrashReportingService>()
                   .As<ApplicationService.Crash.Contract.Service.ICrashReportingService>()
                   .As<ApplicationService.Crash.Crashlytics.Logger.ICrashlyticsLogger>()
                   .Named<ApplicationService.Crash.Contract.Service.ICrashReportingService>("platform-specific")
                   .SingleInstance();
            
            // The composite logger provider is a singleton, so it is built once.
            builder.RegisterType<CrashlyticsCompositeLoggerProvider>()
                   .As<ICompositeLoggerProvider>()
                   .SingleInstance();

            // Resolving ICrashReportingService yields this composite, built with the other
            // ICrashReportingService registrations, the App Center and Crashlytics services among
            // them, so a report reaches each backend through one call.
            builder.RegisterComposite<CompositeCrashReportingService, ApplicationService.Crash.Contract.Service.ICrashReportingService>()
                   .SingleInstance();

            // Preferences service, singleton and keyed.
            builder.RegisterType<AndroidApplicationPreferencesService>()
                   .As<IApplicationPreferencesService>()
                   .Named<IApplicationPreferencesService>("platform-specific")
                   .SingleInstance();

            // App store service, singleton and keyed.
            builder.RegisterType<AndroidGooglePlayAppStoreService>()
                   .As<IAppStoreService>()
                   .Named<IAppStoreService>("platform-specific")
                   .SingleInstance();
            
            // Updater service, singleton and keyed.
            builder.RegisterType<AndroidGooglePlayApplicationUpdaterService>()
                   .As<IApplicationUpdaterService>()
                   .Named<IApplicationUpdaterService>("platform-specific")
                   .SingleInstance();

            builder.RegisterType<AndroidHardwareBasedDeviceSignatureService>()
                   .As<IHardwareBasedDeviceSignatureService>()
                   .Named<IHardwareBasedDeviceSignatureService>("platform-specific")
                   .SingleInstance();
            
            builder.RegisterType<AndroidDeviceAuthenticationService>()
                   .As<IDeviceAuthenticationService>()
                   .Named<IDeviceAuthenticationService>("platform-specific")
                   .SingleInstance();

            // Project archiver delegate, singleton and keyed.
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.Service.Project.AndroidProjectArchiverServiceDelegate>()
                   .As<Presentation.Contract.Service.Project.IProjectArchiverServiceDelegate>()
                   .Named<Presentation.Contract.Service.Project.IProjectArchiverServiceDelegate>("platform-specific")
                   .SingleInstance();

            // Clipboard registered for string content only; IClipboardService with another type
            // argument is not covered here.
            builder.RegisterType<AndroidClipboardService>()
                    .As<ApplicationService.Contract.Clipboard.IClipboardService<string>>()
                    .Named<ApplicationService.Contract.Clipboard.IClipboardService<string>>("platform-specific")
                    .SingleInstance();

            // File service; it is also resolved directly by the PDF editor and media library
            // registrations below.
            builder.RegisterType<ApplicationService.File.FileService>()
                   .As<ApplicationService.Contract.File.IFileService>()
                   .Named<ApplicationService.Contract.File.IFileService>("platform-specific")
                   .SingleInstance();
                   
            // Thumbnail service, singleton and keyed.
            builder.RegisterType<AndroidFileThumbnailService>()
                   .As<ApplicationService.Contract.File.IFileThumbnailService>()
                   .Named<ApplicationService.Contract.File.IFileThumbnailService>("platform-specific")
                   .SingleInstance();

            // Picker service, singleton and keyed.
            builder.RegisterType<ApplicationService.File.FilePickerService>()
                   .As<ApplicationService.Contract.File.IFilePickerService>()
                   .Named<ApplicationService.Contract.File.IFilePickerService>("platform-specific")
                   .SingleInstance();

            // Connectivity adapter, singleton and keyed.
            builder.RegisterType<ApplicationService.Connectivity.XamarinEssentialsConnectivityServiceAdapter>()
                   .As<IConnectivityService>()
                   .Named<IConnectivityService>("platform-specific")
                   .SingleInstance();

            // Application service, singleton and keyed.
            builder.RegisterType<AndroidApplicationService>()
                   .As<IApplicationService>()
                   .Named<IApplicationService>("platform-specific")
                   .SingleInstance();

            // Display, device info and CPU services follow the same singleton-plus-key pattern.
            builder.RegisterType<DeviceDisplayService>()
                   .As<IDeviceDisplayService>()
                   .Named<IDeviceDisplayService>("platform-specific")
                   .SingleInstance();

            builder.RegisterType<AndroidDeviceInfoService>()
                   .As<IDeviceInfoService>()
                   .Named<IDeviceInfoService>("platform-specific")
                   .SingleInstance();

            builder.RegisterType<AndroidDeviceCPUService>()
                   .As<IDeviceCPUService>()
                   .Named<IDeviceCPUService>("platform-specific")
                   .SingleInstance();
            
            // Returns the static Instance, the same object the camera selector below calls
            // directly instead of resolving it.
            builder.Register(c => AndroidDeviceMemoryService.Instance)
                   .As<IDeviceMemoryService>()
                   .Named<IDeviceMemoryService>("platform-specific")
                   .SingleInstance();
            
            // The root path is read from the file storage helper when this singleton is first
            // built and stays fixed for its lifetime.
            builder.Register(c => new AndroidDeviceStorageInfoService(c.Resolve<IAppFileStorageHelper>().AppRootFileStoragePath))
                   .As<IDeviceStorageInfoService>()
                   .Named<IDeviceStorageInfoService>("platform-specific")
                   .SingleInstance();

            // Head-up display messages, singleton and keyed.
            builder.RegisterType<AndroidHeadUpDisplayMessageService>()
                   .As<IHeadUpDisplayMessageService>()
                   .Named<IHeadUpDisplayMessageService>("platform-specific")
                   .SingleInstance();

            // Toast messages, singleton and keyed.
            builder.RegisterType<AndroidToastMessageService>()
                   .As<IToastMessageService>()
                   .Named<IToastMessageService>("platform-specific")
                   .SingleInstance();

            // The snackbar service's IDictionary<SnackbarType, SnackbarTypeTheme> constructor
            // parameter is supplied by the ResolvedParameter below.
            builder.RegisterType<AndroidSnackbarMessageService>()
                    .WithParameter(
                        new ResolvedParameter(
                            (p, c) => p.ParameterType == typeof(IDictionary<SnackbarType, SnackbarTypeTheme>),
                            (p, c) =>
                            {
                                var context = Android.App.Application.Context;

                                // Colours are read from Application.Current's resources and
                                // converted with ToAndroid when this parameter is produced, which
                                // for this singleton is its first resolution; Application.Current
                                // must exist by then, and later resource changes do not reach the
                                // cached map. Example: SnackbarType.Warning reads
                                // WarningSnackbarTextColor, WarningSnackbarActionTextColor and
                                // WarningSnackbarBackgroundColor.
                                var themeMap = new Dictionary<SnackbarType, SnackbarTypeTheme>
                                               {
                                                    {
                                                        SnackbarType.Error,
                                                        new SnackbarTypeTheme
                                                        {
                                                            TextColor = Application.Current.FromResources<Xamarin.Forms.Color>("ErrorSnackbarTextColor").ToAndroid(),
                                                            ActionTextColor = Application.Current.FromResources<Xamarin.Forms.Color>("ErrorSnackbarActionTextColor").ToAndroid(),
                                                            BackgroundTint = Application.Current.FromResources<Xamarin.Forms.Color>("ErrorSnackbarBackgroundColor").ToAndroid(),
                                                        }
                                                    },
                                                    {
                                                        SnackbarType.Info,
                                                        new SnackbarTypeTheme
                                                        {
                                                            TextColor = Application.Current.FromResources<Xamarin.Forms.Color>("InfoSnackbarTextColor").ToAndroid(),
                                                            ActionTextColor = Application.Current.FromResources<Xamarin.Forms.Color>("InfoSnackbarActionTextColor").ToAndroid(),
                                                            BackgroundTint = Application.Current.FromResources<Xamarin.Forms.Color>("InfoSnackbarBackgroundColor").ToAndroid(),
                                                        }
                                                    },
                                                    {
                                                        SnackbarType.Normal,
                                                        new SnackbarTypeTheme
                                                        {
                                                            TextColor = Application.Current.FromResources<Xamarin.Forms.Color>("NormalSnackbarTextColor").ToAndroid(),
                                                            ActionTextColor = Application.Current.FromResources<Xamarin.Forms.Color>("NormalSnackbarActionTextColor").ToAndroid(),
                                                            BackgroundTint = Application.Current.FromResources<Xamarin.Forms.Color>("NormalSnackbarBackgroundColor").ToAndroid(),
                                                        }
                                                    },
                                                    {
                                                        SnackbarType.Success,
                                                        new SnackbarTypeTheme
                                                        {
                                                            TextColor = Application.Current.FromResources<Xamarin.Forms.Color>("SuccessSnackbarTextColor").ToAndroid(),
                                                            ActionTextColor = Application.Current.FromResources<Xamarin.Forms.Color>("SuccessSnackbarActionTextColor").ToAndroid(),
                                                            BackgroundTint = Application.Current.FromResources<Xamarin.Forms.Color>("SuccessSnackbarBackgroundColor").ToAndroid(),
                                                        }
                                                    },
                                                    {
                                                        SnackbarType.Warning,
                                                        new SnackbarTypeTheme
                                                        {
                                                            TextColor = Application.Current.FromResources<Xamarin.Forms.Color>("WarningSnackbarTextColor").ToAndroid(),
                                                            ActionTextColor = Application.Current.FromResources<Xamarin.Forms.Color>("WarningSnackbarActionTextColor").ToAndroid(),
                                                            BackgroundTint = Application.Current.FromResources<Xamarin.Forms.Color>("WarningSnackbarBackgroundColor").ToAndroid(),
                                                        }
                                                    },
                                               };

                                // The map has entries for Error, Info, Normal, Success and
                                // Warning; a SnackbarType outside these five has no theme here.
                                return themeMap;
                            }
                        )
                    )
                   .As<ISnackbarMessageService>()
                   .Named<ISnackbarMessageService>("platform-specific")
                   .SingleInstance();

            // HTTP handler factory, singleton and keyed.
            builder.RegisterType<ApplicationService.Android.Http.Handler.AndroidHttpMessageHandlerFactory>()
                   .As<IHttpMessageHandlerFactory>()
                   .Named<IHttpMessageHandlerFactory>("platform-specific")
                   .SingleInstance();

            // The button titles are left to the service's own strings, not the app version that a
            // plain Func<string> resolves to.
            builder.RegisterType<AndroidDateTimeInputService>()
                   .WithParameter((p, c) => p.ParameterType == typeof(Func<string>), (p, c) => null)
                   .As<IDateTimeInputService>()
                   .Named<IDateTimeInputService>("platform-specific")
                   .SingleInstance();

            // The number input service is built by hand so each popup page can be given scanners
            // and an NFC tag extractor.
            builder.Register(c =>
                   {
                       // These three are resolved once, when the singleton is built, and captured
                       // by the closure, so every popup page shares the same scanner and formatter
                       // instances.
                       IBarcodeScanningService barcodeScanningService = c.Resolve<IBarcodeScanningService>();
                       INFCScanningService nfcScanningService = c.Resolve<INFCScanningService>();
                       IFormatter<INFCTag> nfcTagFormatter = c.Resolve<IFormatter<INFCTag>>();

                       // The service receives two factories: one for the navigation to push onto,
                       // one for a new popup page.
                       var service = new XamarinFormsNumberInputService<XamarinFormsNumberInputPopupPage>(
                                            () =>
                                            {
                                                // Wrapped in a Func so MainPage is read when the
                                                // service invokes it, not when the container builds
                                                // the service; MainPage must be set by then.
                                                return Xamarin.Forms.Application.Current.MainPage.Navigation;
                                            },
                                            () =>
                                            {
                                                // Each invocation creates a new page and a new
                                                // FormattingDataExtractor around the shared NFC tag
                                                // formatter.
                                                return new XamarinFormsNumberInputPopupPage(barcodeScanningService, nfcScanningService, new FormattingDataExtractor<INFCTag>(nfcTagFormatter));
                                            }
                                       );

                       return service;
                   })
                   .As<INumberInputService>()
                   .Named<INumberInputService>("platform-specific")
                   .SingleInstance();

            // The button titles are left to the service's own strings, not the app version that a
            // plain Func<string> resolves to.
            builder.RegisterType<AndroidSignatureInputService>()
                   .WithParameter((p, c) => p.ParameterType == typeof(Func<string>), (p, c) => null)
                   .As<ISignatureInputService>()
                   .Named<ISignatureInputService>("platform-specific")
                   .SingleInstance();

            // ISignatureInputService resolves to the undecorated service: the auto-compressing
            // decorator (registered here with a predicate that was always false) is written against
            // another form of the data-input API and stays out of the build.

            builder.Register(c =>
                   {
                       // Resolved once and captured, as in the number input registration above.
                       IBarcodeScanningService barcodeScanningService = c.Resolve<IBarcodeScanningService>();
                       INFCScanningService nfcScanningService = c.Resolve<INFCScanningService>();
                       IFormatter<INFCTag> nfcTagFormatter = c.Resolve<IFormatter<INFCTag>>();
                       // Unlike the number input, the text input page also gets a string-to-string
                       // storage service.
                       Common.Contract.Storage.IStorageService<string, string> storageService = c.Resolve<Common.Contract.Storage.IStorageService<string, string>>();

                       // Same two-factory shape as the number input service: navigation from the
                       // current MainPage, and a page factory.
                       var service = new XamarinFormsTextInputService<XamarinFormsTextInputPopupPage>(
                                            () =>
                                            {
                                                return Xamarin.Forms.Application.Current.MainPage.Navigation;
                                            },
                                            () =>
                                            {
                                                // Each invocation creates a new text input page with
                                                // the captured services and a new extractor.
                                                return new XamarinFormsTextInputPopupPage(barcodeScanningService, nfcScanningService, new FormattingDataExtractor<INFCTag>(nfcTagFormatter), storageService);
                                            }
                                       );

                       return service;
                   })
                   .As<ITextInputService>()
                   .Named<ITextInputService>("platform-specific")
                   .SingleInstance();

            // This NFC service is the one captured by the number and text input registrations
            // above.
            builder.RegisterType<AndroidNFCScanningService>()
                   .As<INFCScanningService>()
                   .Named<INFCScanningService>("platform-specific")
                   .SingleInstance();

            // The image editor delegate is a singleton, shared by every editor view model.
            builder.RegisterType<TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia.SkiaImageEditorServiceViewModelDelegate>()
                   .As<ISkiaImageEditorServiceViewModelDelegate>()
                   .SingleInstance();

            // No lifetime, so each view model is new; it is created through the Func factory
            // below.
            builder.RegisterType<TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia.SkiaImageEditorServiceViewModel>();
            // Registered only under the key "skia"; the plain IImageEditorService comes from the
            // decorator registration further down.
            builder.Register(c =>
                   {
                       // Autofac's parameterized Func: calling it with a SkiaSharpView creates a
                       // new SkiaImageEditorServiceViewModel and supplies the view for its
                       // constructor parameter of that type.
                       var viewModelFactory = c.Resolve<Func<TalreRen.Forms.Controls.SkiaSharpView, TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia.SkiaImageEditorServiceViewModel>>();

                       // The editor service gets a navigation factory that reads MainPage at call
                       // time and a factory for the page provider.
                       return new PageImageEditorService<NavigationPageServiceProvider<SkiaImageEditorServiceContentPage, IImageEditorService>>(
                            () =>
                            {
                                return Xamarin.Forms.Application.Current.MainPage.Navigation;
                            },
                            () =>
                            {
                                // Each invocation builds a new content page, handed the view model
                                // factory, inside a new provider.
                                return new NavigationPageServiceProvider<SkiaImageEditorServiceContentPage, IImageEditorService>(
                                            new SkiaImageEditorServiceContentPage(viewModelFactory)
                                       );
                            }
                       );

                   })
                   .Named<IImageEditorService>("skia")
                   .SingleInstance();

            // Registered as its own type so the lambda below can resolve it with extra parameters.
            builder.RegisterType<FeaturePreviewImageEditorServiceDecorator>();

            // This registration is what a plain Resolve<IImageEditorService>() returns; it runs
            // once because of SingleInstance.
            builder.Register(c =>
                   {
                       // Two typed parameters: a map from editor key to editor holding only
                       // "skia", and the same editor for the constructor parameter typed
                       // IImageEditorService. Both ResolveNamed calls return the one skia
                       // singleton, so the map entry and the direct argument are the same object.
                       return c.Resolve<FeaturePreviewImageEditorServiceDecorator>(
                                   new TypedParameter(
                                               typeof(IDictionary<string, IImageEditorService>),
                                               new Dictionary<string, IImageEditorService>
                                               {
                                                   { "skia", c.ResolveNamed<IImageEditorService>("skia") }
                                               }
                                   ),
                                   new TypedParameter(
                                               typeof(IImageEditorService),
                                               c.ResolveNamed<IImageEditorService>("skia")
                                   )
                               );
                   })
                   .As<IImageEditorService>()
                   .SingleInstance();
            
            // The PDF editor delegate is a singleton handed to each PDF editor page.
            builder.RegisterType<TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor.PdfEditorServiceDelegate>()
                   .As<IPdfEditorServiceDelegate>()
                   .SingleInstance();
            
            // The PDF editor service is built by hand, with its page dependencies resolved once
            // when the singleton is created.
            builder.Register(c =>
                   {
                       // The logger is keyed by the content page's type, and this one logger is
                       // shared by every page the factory creates.
                       Common.Contract.Logger.ILogger logger = c.Resolve<Common.Contract.Logger.ILoggerService>().GetLogger(typeof(TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor.PdfEditorServiceContentPage));
                       ApplicationService.Contract.File.IFileService fileService = c.Resolve<ApplicationService.Contract.File.IFileService>();
                       TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor.IPdfEditorServiceDelegate pdfEditorServiceDelegate = c.Resolve<TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor.IPdfEditorServiceDelegate>();

                       // Same two-factory shape as the image editor: navigation from MainPage at
                       // call time and a new page provider.
                       return new PagePdfEditorService<NavigationPageServiceProvider<PdfEditorServiceContentPage, IPdfEditorService>>(
                            () =>
                            {
                                return Xamarin.Forms.Application.Current.MainPage.Navigation;
                            },
                            () =>
                            {
                                // Each invocation creates a new PdfEditorServiceContentPage with
                                // the captured logger, file service and delegate.
                                return new NavigationPageServiceProvider<PdfEditorServiceContentPage, IPdfEditorService>(
                                            new PdfEditorServiceContentPage(logger, fileService, pdfEditorServiceDelegate)
                                       );
                            }
                       );

                   })
                   .As<IPdfEditorService>()
                   .SingleInstance();

            // The plugin camera adapter is registered as its own type so the selector below can
            // resolve it.
            builder.RegisterType<XamPluginCameraServiceAdapter>();
            // No lifetime is set, so each resolve of ICameraService builds a new selector
            // decorator.
            builder.Register(c =>
                   {
                       // The lambda's own context is valid only while this registration is being
                       // resolved; resolving IComponentContext gives one that the async selector
                       // can still use later to resolve settings, the image service and the plugin
                       // adapter.
                       var componentContext = c.Resolve<IComponentContext>();

                       // The selector receives an async function returning the camera service to
                       // use; the choice is made when that function runs, not here.
                       var cameraService = new RuntimeSelectorCameraServiceDecorator(
                                                    async () =>
                                                    {
                                                        // Memory is read through the static Instance, the
                                                        // same object registered as IDeviceMemoryService
                                                        // above.
                                                        var memoryInfo = await AndroidDeviceMemoryService.Instance.GetMemoryInfoAsync();

                                                        // Below 2048, in the units GetMemoryInfoAsync
                                                        // reports, the in-app camera is used. Example: a
                                                        // reported 1536 picks the in-app page camera without
                                                        // reading settings; 3072 falls through to the user's
                                                        // UseInAppCameraService setting.
                                                        var useInAppCameraService = memoryInfo.TotalDeviceMemory < 2048;

                                                        if (!useInAppCameraService)
                                                        {
                                                            // Settings are resolved and loaded only when memory
                                                            // is not low, so low-memory devices skip that work.
                                                            Presentation.Contract.Service.Settings.Settings settings = await componentContext.Resolve<ISettingsService>().GetSettingsAsync();

                                                            useInAppCameraService = useInAppCameraService || settings.UseInAppCameraService;
                                                        }

                                                        // When the in-app camera is chosen, a new page-based
                                                        // camera service is built for this call.
                                                        if (useInAppCameraService)
                                                        {
                                                            // A Func, so the image service is resolved when a
                                                            // camera page is created rather than now.
                                                            var imageService = componentContext.Resolve<Func<IImageService>>();

                                                            var pageCameraService = new PageCameraService<CameraServiceContentPage>(
                                                                () =>
                                                                {
                                                                    return Xamarin.Forms.Application.Current.MainPage.Navigation;
                                                                },
                                                                () =>
                                                                {
                                                                    // Each invocation creates a new camera page with a
                                                                    // freshly resolved image service.
                                                                    return new CameraServiceContentPage(imageService());
                                                                }
                                                           );
                                                            
                                                            return pageCameraService;
                                                        }

                                                        // Otherwise the plugin adapter registered above is
                                                        // resolved; it has no lifetime, so each call gets a
                                                        // new adapter.
                                                        return componentContext.Resolve<XamPluginCameraServiceAdapter>();
                                                    }
                                       );

                       return cameraService;
                   })
                   .As<ICameraService>()
                   .Named<ICameraService>("platform-specific");

            // GetInstance is handed a logger named for the service, the file service and the
            // Android Application; SingleInstance means it is called once.
            builder.Register(c => AndroidMediaLibraryService.GetInstance(c.Resolve<Common.Contract.Logger.ILoggerService>().GetLogger("AndroidMediaLibraryService"), c.Resolve<ApplicationService.Contract.File.IFileService>(), c.Resolve<Android.App.Application>()))
                   .As<IMediaLibraryService>()
                   .Named<IMediaLibraryService>("platform-specific")
                   .SingleInstance();

            // The three strategies are matched to constructor parameters by their enum types
            // through TypedParameter.From; as a singleton, the decorator is configured with them
            // once.
            builder.RegisterType<PermissionCheckMediaLibraryServiceDecorator>()
                   .WithParameters(new[]
                                   {
                                       TypedParameter.From(PermissionRequestStrategy.Always),
                                       TypedParameter.From(PermissionHandlingStrategy.PromptAppSettingsRedirection),
                                       TypedParameter.From(PermissionNotGrantedResultStrategy.Default)
                                   })
                   .SingleInstance();
            // Each resolved IMediaLibraryService is wrapped by resolving the decorator with the
            // inner instance as a TypedParameter. Because the decorator is a singleton, that
            // parameter is used only on its first construction; later resolutions return the same
            // wrapper, which already holds the singleton media library service.
            builder.RegisterDecorator<IMediaLibraryService>(
                                (context, @params, instance) => context.Resolve<PermissionCheckMediaLibraryServiceDecorator>(
                                                                           new TypedParameter(typeof(IMediaLibraryService), instance)
                                                                        )
                    );

            // GetInstance receives the Android Application; this scanner is also captured by the
            // number and text input pages.
            builder.Register(c => AndroidBarcodeScanningService.GetInstance(c.Resolve<Android.App.Application>()))
                .As<IBarcodeScanningService>()
                .Named<IBarcodeScanningService>("platform-specific")
                .SingleInstance();

            // Document scanning, singleton and keyed.
            builder.RegisterType<AndroidDocumentScanningService>()
                .As<IDocumentScanningService>()
                .Named<IDocumentScanningService>("platform-specific")
                .SingleInstance();

            // The constructor's IEnumerable<FileFormatType> parameter is bound to a list holding
            // only FileFormatType.Image.
            builder.RegisterType<SkiaSharpImageService>()
                    .WithParameter(new TypedParameter(typeof(IEnumerable<FileFormatType>), new List<FileFormatType>() { FileFormatType.Image }))
                    .As<IImageService>()
                    .Named<IImageService>("platform-specific")
                    .SingleInstance();
            // Autofac wraps each resolved IImageService, including the one the camera pages obtain
            // through Func<IImageService>, in the Android decorator.
            builder.RegisterDecorator<AndroidImageServiceDecorator, ApplicationService.Contract.Media.IImageService>();
            
            // Video service, singleton and keyed.
            builder.RegisterType<AndroidVideoService>()
                    .As<IVideoService>()
                    .Named<IVideoService>("platform-specific")
                    .SingleInstance();

            // Geolocation adapter, singleton and keyed.
            builder.RegisterType<AndroidXamarinEssentialGeolocationServiceAdapter>()
                   .As<IGeolocationService>()
                   .Named<IGeolocationService>("platform-specific")
                   .SingleInstance();

            // Neither singleton nor keyed: each resolve builds a new background task adapter.
            builder.RegisterType<ShinyBackgroundTaskServiceAdapter>()
                   .As<IBackgroundTaskService>();

            // No lifetime, so each resolve builds a new share adapter; it is still keyed as
            // "platform-specific".
            builder.RegisterType<XamarinEssentialsShareServiceAdapter>()
                    .As<IShareService>()
                    .Named<IShareService>("platform-specific");

            // The concrete Freshchat messenger is a singleton registered only as itself; the
            // interface is served by the lazy decorator below.
            builder.RegisterType<AndroidFreshchatMessengerSupportService>()
                    .AsSelf()
                    .SingleInstance();
            // Registered as its own type; the lazy decorator below names it as the implementation
            // to wrap.
            builder.RegisterType<AndroidFreshchatMessengerSupportServiceDecorator>();
            // The decorator receives a Lazy<IMessengerSupportService>, so the wrapped service is
            // not built until that Lazy's Value is read; the result is exposed as the interface,
            // under the key and as itself, all one singleton.
            builder.RegisterLazyDecorator<IMessengerSupportService, AndroidFreshchatMessengerSupportServiceDecorator, LazyMessengerSupportServiceDecorator>
                                         ((Lazy<IMessengerSupportService> lazyInstance) =>
                                          {
                                             return new LazyMessengerSupportServiceDecorator(lazyInstance);
                                          })
                   .As<IMessengerSupportService>()
                   .Named<IMessengerSupportService>("platform-specific")
                   .AsSelf()
                   .SingleInstance();

            // Same arrangement for FAQ support: the concrete Freshchat service is a singleton
            // registered only as itself.
            builder.RegisterType<AndroidFreshchatFAQSupportService>()
                   .AsSelf()
                   .SingleInstance();
            // Registered as its own type for the lazy decorator below.
            builder.RegisterType<AndroidFreshchatFAQSupportServiceDecorator>();
            // A Lazy<IFAQSupportService> is handed to the decorator, deferring construction of the
            // wrapped service until its Value is read; one singleton serves the interface, the key
            // and the concrete type.
            builder.RegisterLazyDecorator<IFAQSupportService, AndroidFreshchatFAQSupportServiceDecorator, LazyFAQSupportServiceDecorator>
                                         ((Lazy<IFAQSupportService> lazyInstance) =>
                                          {
                                             return new LazyFAQSupportServiceDecorator(lazyInstance);
                                          })
                   .As<IFAQSupportService>()
                   .Named<IFAQSupportService>("platform-specific")
                   .AsSelf()
                   .SingleInstance();

            // Registered as its own type so the dispatcher below can resolve it.
            builder.RegisterType<AndroidDevicePermissionService>();
            // Built once: the map sends only Permission.PushNotifications to the Android service
            // resolved here, and the XamarinEssentials adapter is created with new, outside the
            // container, as the second argument.
            builder.Register(c => new DispatcherDevicePermissionService(
                                      new Dictionary<ApplicationService.Contract.Permission.Permission, IDevicePermissionService>
                                      {
                                          { ApplicationService.Contract.Permission.Permission.PushNotifications, c.Resolve<AndroidDevicePermissionService>() }
                                      },
                                      new XamarinEssentialsDevicePermissionServiceAdapter())
                  )
                  .As<IDevicePermissionService>()
                  .Named<IDevicePermissionService>("platform-specific")
                  .AsSelf()
                  .SingleInstance();
            
            // Dialog service, singleton and keyed.
            builder.RegisterType<AndroidDialogService>()
                    .As<IDialogService>()
                    .Named<IDialogService>("platform-specific")
                    .SingleInstance();

            // GetInstance is given a Func<Context>, so each call of it resolves the Context
            // current at that time.
            builder.Register(c => AndroidSystemUIStyleService.GetInstance(c.Resolve<Func<Android.Content.Context>>()))
                    .As<ISystemUIStyleService>()
                    .Named<ISystemUIStyleService>("platform-specific")
                    .SingleInstance();

            // GetDocumentInboxPath runs while Load executes, before the container is built, and
            // the resulting string fills every string-typed parameter of the service's
            // constructor.
            builder.RegisterType<AndroidDocumentInboxService>()
                   .WithParameter(new TypedParameter(typeof(string), TalreRen.Forms.Droid.Helper.DocumentInboxHelper.Instance.GetDocumentInboxPath()))
                   .As<Presentation.Contract.Service.Document.IDocumentInboxService>()    
                   .SingleInstance();
            
            
            // No lifetime, so each resolve creates a new drawing display settings service.
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.Service.Drawing.AndroidDrawingDisplaySettingsService>()
               .As<IDrawingDisplaySettingsService>();
            
            // Same for item detail display settings: a new instance per resolve.
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.Service.Item.Detail.AndroidItemDetailDisplaySettingsService>()
               .As<IItemDetailDisplaySettingsService>();

            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.Service.Project.AndroidProjectArchiverServiceDelegate>()
                   .As<IProjectArchiverServiceDelegate>()
                   .Named<IProjectArchiverServiceDelegate>("platform-specific")
                   .SingleInstance();

            // The reporting service's constructor parameter of type
            // Func<NotificationCompat.Builder> is filled by the ResolvedParameter below.
            builder.RegisterType<AndroidNotificationProjectSynchronizationReportingService>()
                   .WithParameter(
                        new ResolvedParameter(
                            (p, c) => p.ParameterType == typeof(Func<AndroidX.Core.App.NotificationCompat.Builder>),
                            (p, c) =>
                            {
                                // Captured once when the singleton is built; each call resolves
                                // the current Context.
                                Func<Android.Content.Context> ctxProvider = c.Resolve<Func<Android.Content.Context>>();

                                return new Func<AndroidX.Core.App.NotificationCompat.Builder>(
                                                () =>
                                                {
                                                    // Each invocation gets a notification builder for
                                                    // the project synchronization progress type from the
                                                    // shared channel helper, using the Context current
                                                    // at that moment.
                                                    return NotificationChannelHelper.Instance.GetNotificationBuilder(ctxProvider(), NotificationType.ProjectSynchronizationProgressReport);
                                                });
                            }
                        )
                    )
                   .As<IProjectSynchronizationReportingService>()
                   .SingleInstance();
            
            // Web view configuration, singleton and unkeyed.
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.AndroidWebViewConfigurationProvider>()
               .As<IWebViewConfigurationProvider>()
               .SingleInstance();
            
            // Asset loader provider, singleton and unkeyed.
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.WebViewAssetLoaderProvider>()
               .As<Droid.Implementation.Presentation.UI.Generic.IWebViewAssetLoaderProvider>()
               .SingleInstance();
            
            // AsSelf plus the interface on one registration with no lifetime: each resolution, by
            // either type, builds a new delegate, so two consumers never share one. The web view
            // delegates below follow the same pattern.
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.PlanViewer.WebViewPlanViewerWebViewDelegate>()
               .AsSelf()
               .As<IPlanViewerWebViewDelegate>();

            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.DashboardViewer.WebViewDashboardViewerWebViewDelegate>()
               .AsSelf()
               .As<IDashboardViewerWebViewDelegate>();

            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.FormViewer.WebViewFormAutoFillEditorWebViewDelegate>()
               .AsSelf()
               .As<IFormAutoFillEditorWebViewDelegate>();

            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.FormViewer.WebViewFormHistoryViewerWebViewDelegate>()
               .AsSelf()
               .As<IFormHistoryViewerWebViewDelegate>();

                // Form viewer delegate: new instance per resolve, by concrete type or by
                // interface.
                builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.FormViewer.WebViewFormViewerWebViewDelegate>()
               .AsSelf()
               .As<IFormViewerWebViewDelegate>();
            
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.ImageViewer.WebViewPanoramaImageViewerWebViewDelegate>()
               .AsSelf()
               .As<IPanoramaImageViewerWebViewDelegate>();
            
            // Form template viewer delegate: the same per-resolve pattern as the other web view
            // delegates.
            builder.RegisterType<TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.FormViewer.WebViewFormTemplateViewerWebViewDelegate>()
               .AsSelf()
               .As<IFormTemplateViewerWebViewDelegate>();
        }
    }
}
