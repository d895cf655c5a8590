using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Xamarin.Forms.Navigation;
using Autofac;
using Moq;
using Presentation.Contract.Helper;
using Presentation.Contract.Provider;
using Program.Tests.Presentation;
using ReactiveUI;
using TalreRen.Forms;
using TalreRen.Forms.View.Announcement;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.Demo;
using TalreRen.Forms.View.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;

namespace Program.Tests.Views
{
    /// <summary>
    /// The page a start shows: the app's own container and navigation, with the platform's
    /// onboarding features and announcements given by the test.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class FirstPageTests
    {
        /// <summary>
        /// After the mocked platform services: the app's navigation, and the platform's features,
        /// demo flag and announcements.
        /// </summary>
        private class Platform : Autofac.Module
        {
            public IOnboardingFeature[] Features { get; init; } = Array.Empty<IOnboardingFeature>();
            public IAppAnnouncement[] Announcements { get; init; } = Array.Empty<IAppAnnouncement>();
            /// <summary>The app's own folder: each platform a new install, the same one across its starts.</summary>
            private readonly string _folder = Path.Combine(Path.GetTempPath(), nameof(FirstPageTests), Guid.NewGuid().ToString("N"));

            protected override void Load(ContainerBuilder builder)
            {
                builder.RegisterType<RGPopupXamarinFormsMasterDetailNavigationService>().As<INavigationService>().SingleInstance();
                builder.RegisterType<IOCContainerViewActivatorResolver>().As<IViewActivatorResolver>().SingleInstance();
                builder.RegisterInstance(Mock.Of<IFileStorageHelper>(h => h.GetAppContextDirectoryPath() == _folder));
                builder.RegisterInstance(Mock.Of<IAppFileStorageHelper>(h => h.AppPrivateFileStoragePath == _folder));
                builder.RegisterInstance(Mock.Of<IFeatureFlagProvider>(p => p.RequestForDemoEnabled));
                builder.RegisterInstance(Mock.Of<IOnboardingFeatureProvider>(p => p.OnboardingFeatures == Features));
                builder.RegisterInstance(Mock.Of<IAppAnnouncementProvider>(p => p.GetAnnouncementsAsync() == Task.FromResult<IEnumerable<IAppAnnouncement>>(Announcements)));
            }
        }

        private static App Start(Platform platform)
        {
            Headless.Init();
            var app = new App(new Autofac.Module[] { new AppBootstrapperTests.PlatformModule(), platform });
            app.AppBootstrapper.NavigateToFirstPage();
            return app;
        }

        /// <summary>The page the app shows once it is there with its view model, made to appear as the platform does.</summary>
        private static async Task<TPage> Shown<TPage>(App app) where TPage : Page, IViewFor
        {
            var watch = Stopwatch.StartNew();
            TPage page;
            while ((page = ((NavigationPage)app.MainPage).CurrentPage as TPage)?.ViewModel == null)
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), $"{typeof(TPage).Name} not shown: {((NavigationPage)app.MainPage).CurrentPage}");
                await Task.Delay(20);
            }

            ((IPageController)page).SendAppearing();
            return page;
        }

        [Fact]
        public async Task ASignedOutFirstLaunchShowsOnboardingWhoseDemoRequestRefusesABadEmailAddress()
        {
            var app = Start(new Platform { Features = new[] { Mock.Of<IOnboardingFeature>() } });

            var onboarding = await Shown<OnboardingContentPage>(app);
            await onboarding.ViewModel.DemoCommand.Execute();
            var demo = (await Shown<RequestForDemoContentPage>(app)).ViewModel;
            demo.EmailAddress = "not an address";

            Assert.False(demo.EmailAddressRule.IsValid);
        }

        [Fact]
        public async Task APendingAnnouncementShowsOnceAfterStartAndNotAgainOnceClosed()
        {
            var platform = new Platform { Announcements = new[] { Mock.Of<IAppAnnouncement>(a => a.Id == nameof(FirstPageTests) && a.AnnouncementType == AnnouncementType.Information) } };

            var first = Start(platform);
            await (await Shown<AnnouncementListContentPage>(first)).ViewModel.FinishReviewingAnnouncementCommand.Execute();
            // Then the first page: with no onboarding features, the company URL page.
            await Shown<AuthenticationCompanyUrlContentPage>(first);

            // The next start goes straight to it.
            await Shown<AuthenticationCompanyUrlContentPage>(Start(platform));
        }
    }
}
