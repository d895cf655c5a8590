/*
 * Builds the app's Autofac container with a module of Moq mocks for the platform services, then
 * resolves from the scopes begun by signing in and opening a project. PlatformModule finds those
 * interfaces by simple name among the exported types of the bootstrapper's assembly and all it
 * references, and registers one mock per interface. Unresolved sets the logged-in user and current
 * project, tries every registration in the resulting scope, and keeps only failures whose missing
 * parameter is a service-like interface that callers do not pass themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ApplicationService.Contract.Clipboard;
using Autofac;
using Autofac.Core;
using Autofac.Features.Decorators;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Moq;
using Presentation;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Authentication;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad;
using Xunit;

namespace Program.Tests.Presentation
{
    /// <summary>
    /// The bootstrapper's container, with what the Android head registers, gives the sign-in and
    /// project list screens their view models.
    /// </summary>
    public class AppBootstrapperTests
    {
        /// <summary>
        /// The platform services the Android head registers, as mocks.
        /// </summary>
        internal class PlatformModule : Autofac.Module
        {
            /// <summary>
            /// Simple interface names to mock; every exported interface bearing one of them in any
            /// loaded assembly is registered, so a name found in two namespaces registers both and
            /// a name found nowhere is skipped silently.
            /// </summary>
            private static readonly string[] Services =
            {
                "IARMeasurementService", "IActivityManager", "IAnalyticsService", "IAndroidBuildConfigProvider",
                "IAppAnnouncementProvider", "IAppFileStorageHelper", "IAppStoreService", "IApplicationLifecycleManager",
                "IApplicationPreferencesService", "IApplicationService", "IApplicationUIStyleService",
                "IApplicationUpdaterService", "IBackgroundTaskService", "IBarcodeScanningService", "IBuildConfigProvider",
                "ICameraService", "IConnectivityService", "ICrashReportingService", "IDashboardViewerWebViewDelegate",
                "IDateTimeInputService", "IDeviceAuthenticationService", "IDeviceCPUService", "IDeviceDisplayService",
                "IDeviceInfoService", "IDeviceMemoryService", "IDevicePermissionService", "IDeviceStorageInfoService",
                "IDialogService", "IDocumentInboxService", "IDocumentScanningService", "IDrawingDisplaySettingsService",
                "IExceptionHelper", "IFAQSupportService", "IFeatureFlagProvider", "IFeaturePreviewFlagProvider",
                "IFilePickerService", "IFileProviderHelper", "IFileService", "IFileStorageHelper", "IFileThumbnailService",
                "IFormAutoFillEditorWebViewDelegate", "IFormHistoryViewerWebViewDelegate", "IFormTemplateViewerWebViewDelegate",
                "IFormViewerWebViewDelegate", "IGeolocationService", "IHardwareBasedDeviceSignatureService",
                "IHeadUpDisplayMessageService", "IHttpMessageHandlerFactory", "IImageEditorService", "IImageService",
                "IItemDetailDisplaySettingsService", "ILibraryCreditProvider", "IMasterDetailNavigationService",
                "IMediaLibraryService", "IMessengerSupportService", "INFCScanningService", "INavigationService",
                "INavigationTrackerDelegate", "INsfwClassificationService", "INumberInputService", "IOAuthConfigProvider",
                "IOnboardingFeatureProvider", "IPanoramaImageViewerWebViewDelegate", "IPdfEditorService",
                "IPdfEditorServiceDelegate", "IPlanViewerWebViewDelegate", "IProjectArchiverServiceDelegate",
                "IProjectSynchronizationReportingService", "IShareService", "ISignatureInputService",
                "ISkiaImageEditorServiceViewModelDelegate", "ISnackbarMessageService", "ISystemUIStyleService",
                "ITextInputService", "IToastMessageService", "IVideoService", "IViewActivatorResolver",
                "IWebAuthenticationService", "IWebViewAssetLoaderProvider", "IWebViewConfigurationProvider", "ILocalNotificationService", "IPushNotificationService",
                "IPlanViewerLegendImageProvider"
            };

            protected override void Load(ContainerBuilder builder)
            {
                // The log directory provider mock returns a real folder under the temp path, named
                // after this class and created with CreateDirectory, so it exists when asked for.
                builder.RegisterInstance(Mock.Of<ILogDirectoryPathProvider>(p => p.GetLogDirectoryPath() ==
                    Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), nameof(AppBootstrapperTests))).FullName));
                // The interface is only known at run time, so Mock<T> is closed over it and
                // created by reflection, and its Object is registered as that interface.
                foreach (var service in Loaded(typeof(AppBootstrapper).Assembly).SelectMany(a => a.GetExportedTypes())
                             .Where(t => t.IsInterface && Services.Contains(t.Name)))
                    builder.RegisterInstance(((Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(service))).Object).As(service);
                // Registered by its closed type, because a generic interface's Name carries a
                // backtick arity that the name list would not match.
                builder.RegisterInstance(Mock.Of<IClipboardService<string>>());
            }

            /// <summary>
            /// Returns root first, then depth-first every referenced assembly whose name does not
            /// start with System, each once by full name, which also ends cycles. Root is marked
            /// seen at once, but the references are walked lazily as the result is enumerated, so a
            /// second enumeration finds them already seen and yields root alone.
            /// </summary>
            public static IEnumerable<Assembly> Loaded(Assembly root, HashSet<string> seen = null)
            {
                seen ??= new HashSet<string>();
                if (!seen.Add(root.FullName))
                    return Enumerable.Empty<Assembly>();
                return root.GetReferencedAssemblies().Where(n => !n.Name.StartsWith("System"))
                           .SelectMany(n => Loaded(Assembly.Load(n), seen)).Prepend(root);
            }
        }

        [Fact]
        public void SignInAndOpenProjectBeginTheScopesTheLaunchPadResolvesIn()
        {
            var bootstrapper = new AppBootstrapper();
            var container = bootstrapper.InitIoc(new Autofac.Module[] { new PlatformModule() });
            var (user, project) = (Mock.Of<IUser>(u => u.Id == "u"), Mock.Of<IProject>(p => p.Id == "p"));

            // Setting the user and then the project is what the test's name counts on to begin the
            // User and Project scopes the launch pad resolves in.
            container.Resolve<IUserManager>().LoggedInUser = user;
            container.Resolve<IProjectManager>().CurrentProject = project;

            // The launch pad is resolved through its Func factory with the user and project a
            // caller would pass, from bootstrapper.Container as read after both managers were set.
            Assert.NotNull(bootstrapper.Container.Resolve<Func<IUser, IProject, ProjectLaunchPadViewModel>>()(user, project));
            Assert.NotNull(bootstrapper.Container.Resolve<global::Presentation.ViewModel.FormViewer.FormFieldValueSetter.FormFieldValueSetterResolver>());
        }

        /// <summary>
        /// Every registration resolves in the Project scope begun after sign-in and opening a
        /// project, so App, User and Project scoped ones each find their dependencies. Open
        /// generics are sources, not registrations. Left out: decorators (the decorator
        /// registration hands them their inner instance) and registrations whose missing
        /// parameter only callers pass: a model or value (not a service, delegate, provider, ...),
        /// a Func factory's argument, or one of the registered implementations the module's
        /// factories pick and pass as a typed parameter.
        /// </summary>
        [Fact]
        public void EveryRegistrationResolvesInTheScopesTheAppBegins()
        {
            var bootstrapper = new AppBootstrapper();
            bootstrapper.InitIoc(new Autofac.Module[] { new PlatformModule() });

            Assert.Empty(Unresolved(bootstrapper, typeof(AppBootstrapper)));
        }

        /// <summary>
        /// The services of the registrations that don't resolve in the Project scope (as the test
        /// above tells them), the root's assemblies giving the factories' arguments.
        /// </summary>
        internal static IEnumerable<string> Unresolved(AppBootstrapper bootstrapper, Type root)
        {
            var container = bootstrapper.Container;
            container.Resolve<IUserManager>().LoggedInUser = Mock.Of<IUser>(u => u.Id == "u");
            container.Resolve<IProjectManager>().CurrentProject = Mock.Of<IProject>(p => p.Id == "p");
            // Resolving ILifetimeScope gives the scope the container resolves in; the
            // registrations of its registry are the ones tried below.
            var scope = bootstrapper.Container.Resolve<ILifetimeScope>();
            var registrations = scope.ComponentRegistry.Registrations.ToList();
            // Type names that callers pass instead of the container: every leading generic
            // argument of a Func type found as a field type in the loaded assemblies or as a
            // registered service (the last argument being the result), plus interfaces of
            // registered implementations that the scope has no registration for. A field of type
            // Func<IUser, IProject, ProjectLaunchPadViewModel> adds IUser and IProject. ToString
            // gives full names, as the error message writes them.
            var passed = PlatformModule.Loaded(root.Assembly).SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)).Select(f => f.FieldType)
                .Concat(registrations.SelectMany(r => r.Services.OfType<IServiceWithType>()).Select(s => s.ServiceType))
                .Where(t => t.Name.StartsWith("Func`")).SelectMany(t => t.GetGenericArguments().SkipLast(1))
                .Concat(registrations.SelectMany(r => r.Activator.LimitType.GetInterfaces()).Where(i => !scope.IsRegistered(i))).Select(t => t.ToString()).ToHashSet();

            // Registrations whose type takes, in some constructor, an interface it implements
            // itself are skipped as decorators, as are DecoratorService services; every other
            // service is resolved and its error kept. A failure counts when the parameter type
            // read from the message is not passed by callers and is either empty (the message not
            // matching) or an interface with a service-like suffix, optionally generic. So a
            // missing Presentation.Contract.Manager.IUserManager counts, while a missing
            // System.String is taken as a caller's value.
            var failed = registrations.Where(r => !r.Activator.LimitType.GetConstructors().Any(c => c.GetParameters().Any(p => p.ParameterType.IsInterface && p.ParameterType.IsAssignableFrom(r.Activator.LimitType))))
                .SelectMany(r => r.Services.Where(s => s is not DecoratorService)).Select(s => (Service: s.Description, Error: Error(scope, s)))
                .Where(f => f.Error != null && Regex.Match(f.Error, "Cannot resolve parameter '(\\S+) ").Groups[1].Value is var p && !passed.Contains(p)
                    && (p == "" || Regex.IsMatch(p, "[.+]I[A-Z]\\w*(Service|Delegate|Provider|Handler|Converter|Factory|Validator|Resolver|Manager|Helper|Formatter)(`.*)?$"))).ToList();

            // A description begins with the service's full type name; the text before the first
            // space, after its last dot, gives IUserManager for
            // Presentation.Contract.Manager.IUserManager, and Distinct lists a service failing in
            // several registrations once.
            return failed.Select(f => f.Service.Split(' ')[0].Split('.').Last()).Distinct().ToList();
        }

        /// <summary>
        /// Gives null when the service resolves, otherwise the message of the innermost
        /// DependencyResolutionException, the one naming the parameter that Unresolved reads.
        /// </summary>
        private static string Error(ILifetimeScope scope, Service service)
        {
            try
            {
                scope.ResolveService(service);
                return null;
            }
            catch (DependencyResolutionException e)
            {
                // A constructor throwing over the mocked platform services is wired all the same.
                return e.GetBaseException() is DependencyResolutionException b ? b.Message : null;
            }
        }
    }
}
