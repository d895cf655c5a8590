using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ApplicationService.Contract.Clipboard;
using Autofac;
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
        private class PlatformModule : Autofac.Module
        {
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
                "IWebAuthenticationService", "IWebViewAssetLoaderProvider", "IWebViewConfigurationProvider", "ILocalNotificationService", "IPushNotificationService"
            };

            protected override void Load(ContainerBuilder builder)
            {
                builder.RegisterInstance(Mock.Of<ILogDirectoryPathProvider>(p => p.GetLogDirectoryPath() ==
                    Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), nameof(AppBootstrapperTests))).FullName));
                foreach (var service in Loaded(typeof(AppBootstrapper).Assembly).SelectMany(a => a.GetExportedTypes())
                             .Where(t => t.IsInterface && Services.Contains(t.Name)))
                    builder.RegisterInstance(((Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(service))).Object).As(service);
                builder.RegisterInstance(Mock.Of<IClipboardService<string>>());
            }

            private static IEnumerable<Assembly> Loaded(Assembly root, HashSet<string> seen = null)
            {
                seen ??= new HashSet<string>();
                if (!seen.Add(root.FullName))
                    return Enumerable.Empty<Assembly>();
                return root.GetReferencedAssemblies().Where(n => !n.Name.StartsWith("System"))
                           .SelectMany(n => Loaded(Assembly.Load(n), seen)).Prepend(root);
            }
        }

        [Fact]
        public void SignInAndProjectListViewModelsResolve()
        {
            var container = new AppBootstrapper().InitIoc(new Autofac.Module[] { new PlatformModule() });

            Assert.NotNull(container.Resolve<AuthenticationCompanyUrlViewModel>());
            Assert.NotNull(container.Resolve<Func<AuthenticationUserNameViewModel>>()());
            Assert.NotNull(container.Resolve<AuthenticationPasscodeViewModel>());
            Assert.NotNull(container.Resolve<ProjectListViewModel>());
            // Each project row takes the delegate that lives in the app-wide scope.
            Assert.NotNull(container.Resolve<IProjectViewModelDelegate>());
        }

        [Fact]
        public void SignInAndOpenProjectBeginTheScopesTheLaunchPadResolvesIn()
        {
            var bootstrapper = new AppBootstrapper();
            var container = bootstrapper.InitIoc(new Autofac.Module[] { new PlatformModule() });
            var (user, project) = (Mock.Of<IUser>(u => u.Id == "u"), Mock.Of<IProject>(p => p.Id == "p"));

            container.Resolve<IUserManager>().LoggedInUser = user;
            container.Resolve<IProjectManager>().CurrentProject = project;

            Assert.NotNull(bootstrapper.Container.Resolve<Func<IUser, IProject, ProjectLaunchPadViewModel>>()(user, project));
            Assert.NotNull(bootstrapper.Container.Resolve<global::Presentation.ViewModel.FormViewer.FormFieldValueSetter.FormFieldValueSetterResolver>());
        }
    }
}
