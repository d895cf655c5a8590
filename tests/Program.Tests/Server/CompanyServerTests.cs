/*
 * Runs the app's own view models and services against a single CompanyServer, which xUnit starts
 * once and shares across every test in the class. Each Device is a fresh app container with mocked
 * platform services, a real HTTP handler and its own temporary folder. Two devices in one test
 * therefore share nothing but the server. Sign-in walks the company URL, user name and password
 * screens, and the navigation mock captures the screens the app pushes. Project listing,
 * synchronization and team selection finish in the background, so the helpers poll with Eventually
 * before the tests check the project, its drawing, and an issue passed from one user to another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Autofac;
using Business.Contract.Model.Project;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Location;
using Business.Contract.Service.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Http.Contract.Handler;
using Moq;
using Presentation;
using Presentation.Contract.Helper;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Project;
using Presentation.Helper;
using Presentation.Implementation.Presentation.Initializer;
using Presentation.ViewModel.Authentication;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad;
using Program.Tests.Presentation;
using Xamarin.Forms.Headless;
using Xunit;
using IContainer = Common.IoC.Contract.IContainer;

namespace Program.Tests.Server
{
    /// <summary>
    /// The app on a device, wired as the Android head wires it, against the company server
    /// stand-in: the company URL is typed at sign-in, as a user does.
    /// </summary>
    public class CompanyServerTests : IClassFixture<CompanyServer>
    {
        /// <summary>
        /// The two accounts the tests sign in with; the server must accept both name and password
        /// pairs.
        /// </summary>
        private const string Alice = "alice.martin", AlicePassword = "Harbour-2026", Bruno = "bruno.silva", BrunoPassword = "Quay-Side-7";

        private readonly CompanyServer _server;

        public CompanyServerTests(CompanyServer server)
        {
            _server = server;
            // Runs for every test, because xUnit builds a new instance of this class per test
            // while the server fixture stays shared.
            Headless.Init();
        }

        /// <summary>
        /// One device: the app's container with the head's services (mocks) but a real HTTP stack
        /// and its own storage folder.
        /// </summary>
        private class Device : Autofac.Module
        {
            /// <summary>
            /// A new GUID folder per device, so each device starts with empty app storage and never
            /// reads another device's files.
            /// </summary>
            private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), nameof(CompanyServerTests), Guid.NewGuid().ToString())).FullName;

            public Device()
            {
                // The device module itself is handed to InitIoc beside the platform module, so its
                // Load registrations end up in the app container.
                Container = Bootstrapper.InitIoc(new Autofac.Module[] { new AppBootstrapperTests.PlatformModule(), this });
                // Of the app's initializers, the one that lists the projects after sign-in.
                Resolve<ILifetimeScope>().BeginLifetimeScope(b => b.RegisterType<AuthenticationEventHandlerAppInitializer>()).Resolve<AuthenticationEventHandlerAppInitializer>().Init();
            }

            public AppBootstrapper Bootstrapper { get; } = new AppBootstrapper();

            public IContainer Container { get; }

            /// <summary>
            /// Works because the container's INavigationService is a Moq mock; setups made through
            /// this property change what the app's navigation calls do.
            /// </summary>
            public Mock<INavigationService> Navigation => Mock.Get(Container.Resolve<INavigationService>());

            public T Resolve<T>() where T : class => Bootstrapper.Container.Resolve<T>();

            protected override void Load(ContainerBuilder builder)
            {
                // All three storage paths point at the device's one folder, keeping its files
                // apart from every other device's.
                builder.RegisterInstance(Mock.Of<IAppFileStorageHelper>(h => h.AppPrivateFileStoragePath == _folder && h.AppPublicFileStoragePath == _folder && h.AppRootFileStoragePath == _folder));
                builder.RegisterType<FileStorageHelper>().As<IFileStorageHelper>().SingleInstance();
                builder.RegisterInstance(Mock.Of<IHttpMessageHandlerFactory>(f => f.Create() == new System.Net.Http.HttpClientHandler()));
            }
        }

        /// <summary>
        /// Types the company URL and the user name, and gives the password screen the app opens next.
        /// </summary>
        private async Task<AuthenticationUserNamePasswordViewModel> PasswordScreenAsync(Device device, string userName)
        {
            var companyUrl = device.Resolve<AuthenticationCompanyUrlViewModel>();
            // The fixture's Url, which carries a trailing slash.
            companyUrl.CompanyUrlViewModel.ApiUrl = _server.Url;
            await companyUrl.ProceedCommand.Execute();

            AuthenticationUserNamePasswordViewModel passwordScreen = null;
            // Set up before the login runs so the pushed password screen is captured; the returned
            // completed task lets the app's push finish at once.
            device.Navigation.Setup(n => n.PushToNavigationStackAsync(It.IsAny<AuthenticationUserNamePasswordViewModel>(), It.IsAny<bool>()))
                .Callback<AuthenticationUserNamePasswordViewModel, bool>((screen, dispose) => passwordScreen = screen).Returns(Task.CompletedTask);
            var input = new Mock<IInputMethod<string>>();
            // Emits a single (input, userName) pair as soon as it is subscribed, standing in for
            // the user typing the name.
            input.Setup(i => i.Data).Returns(Observable.Return((input.Object, userName)));
            // The TypedParameter supplies the input method; the rest of the screen's dependencies
            // come from the app container.
            var userNameScreen = device.Resolve<ILifetimeScope>().Resolve<AuthenticationUserNameViewModel>(new TypedParameter(typeof(IInputMethod<string>), input.Object));
            // Activated first, so whatever the screen sets up on activation, including reading
            // Data, is in place before the command runs.
            userNameScreen.Activator.Activate();
            await userNameScreen.LoginCommand.Execute();
            // Still null here if login never navigated to the password screen, in which case this
            // line throws.
            passwordScreen.Activator.Activate();
            return passwordScreen;
        }

        private async Task<Device> SignedInAsync(string userName, string password)
        {
            var device = new Device();
            var passwordScreen = await PasswordScreenAsync(device, userName);
            passwordScreen.Password = password;
            await passwordScreen.LoginCommand.Execute();
            // Eventually never throws, so a sign-in that never completes surfaces as a failure in
            // a later step.
            Eventually(() => device.Resolve<IUserManager>().LoggedInUser != null);
            return device;
        }

        private static async Task<IProject> DownloadAsync(Device device)
        {
            // The sign-in lists the projects in the background.
            var projects = device.Resolve<IProjectService>().ObserveProjects();
            // Each poll takes the current list through FirstAsync, until it holds at least one
            // project.
            Eventually(() => projects.FirstAsync().Wait().Any());
            // Single requires the signed-in user to see exactly one project.
            var project = projects.FirstAsync().Wait().Single().Project;
            var handle = await device.Resolve<IProjectSynchronizationService>().BeginSynchronizeProjectAsync(project, new SynchronizationOptions { SynchronizationMode = ProjectSynchronizationMode.OfflineMode });
            // Waits up to 60 seconds for any end state, success or failure, and the next line
            // tells the two apart.
            Eventually(() => handle.Status != SynchronizationStatus.NotStarted && handle.Status != SynchronizationStatus.Running, 60);
            // On any outcome other than SucceededPerfectly, the synchronization exception becomes
            // the assertion message.
            Assert.True(handle.Status == SynchronizationStatus.SucceededPerfectly, handle.GetSynchronizationException()?.ToString());
            return project;
        }

        /// <summary>
        /// Opens the project as its row in the list does, and waits for the team the user works in.
        /// </summary>
        private static async Task OpenAsync(Device device, IProject project)
        {
            await device.Resolve<IProjectLoaderService>().LoadProjectAsync(project);
            // Loading is complete for these tests once a team has been selected for the user.
            Eventually(() => device.Resolve<IUserManager>().SelectedTeam != null);
        }

        /// <summary>
        /// Checks every 20 ms for up to the given seconds (10 by default) and returns quietly on
        /// timeout, so the caller's next assertion reports the failure.
        /// </summary>
        private static void Eventually(Func<bool> condition, int seconds = 10)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(seconds))
                Thread.Sleep(20);
        }

        [Fact]
        public async Task SeedUserSignsInListsTheProjectsDownloadsTheProjectAndOpensItsLaunchPad()
        {
            var device = await SignedInAsync(Alice, AlicePassword);

            var projectList = device.Resolve<ProjectListViewModel>();
            // The list view model fills in the background after sign-in.
            Eventually(() => projectList.Projects.Count > 0);
            var row = Assert.Single(projectList.Projects);
            // The row fills its display name only after activation, so the name is polled for
            // next.
            row.Activator.Activate();
            Eventually(() => row.ProjectDisplayName != null);
            Assert.Equal("Harbour Tower", row.ProjectDisplayName);

            var project = await DownloadAsync(device);

            ProjectLaunchPadViewModel launchPad = null;
            // Here the app pushes the launch pad as a factory; the callback calls that factory to
            // get the view model that would be shown.
            device.Navigation.Setup(n => n.PushToNavigationStackAsync(It.IsAny<Func<ProjectLaunchPadViewModel>>(), It.IsAny<bool>()))
                .Callback<Func<ProjectLaunchPadViewModel>, bool>((factory, dispose) => launchPad = factory()).Returns(Task.CompletedTask);
            await device.Resolve<IProjectLoaderService>().LoadProjectAsync(project);
            // Null, and so a throw, if loading the project did not navigate to the launch pad.
            launchPad.Activator.Activate();

            Assert.Equal("Harbour Tower", device.Resolve<IProjectManager>().CurrentProject.DisplayName);
            // The downloaded project must hold exactly one drawing, titled "Level 1 plan".
            Assert.Equal(new[] { "Level 1 plan" }, (await device.Resolve<IDrawingService>().GetAllDrawingsAsync()).Select(d => d.Drawing.Title));
        }

        [Fact]
        public async Task AnIssueAddedOnOneDeviceComesToAnotherThroughTheServer()
        {
            var alice = await SignedInAsync(Alice, AlicePassword);
            var project = await DownloadAsync(alice);
            await OpenAsync(alice, project);
            var drawing = (await alice.Resolve<IDrawingService>().GetAllDrawingsAsync()).Single().Drawing;
            var location = (await alice.Resolve<ILocationService>().GetAllLocationsAsync()).First().RootEntity;
            var profile = (await alice.Resolve<IIssueService>().GetCreatableIssueProfilesAggregateAsync()).First().IssueProfile;
            var issue = await alice.Resolve<IIssueService>().AddIssueAsync(drawing, location, new IssueInfo { Coordinates = new global::Common.Drawing.PointD(0.5, 0.5), IssueProfile = profile });
            // A second synchronization after the add is what sends the new issue to the server.
            await DownloadAsync(alice);

            // Bruno gets a separate container and folder, so the issue can reach him only through
            // the server.
            var bruno = await SignedInAsync(Bruno, BrunoPassword);
            var brunoProject = await DownloadAsync(bruno);
            await OpenAsync(bruno, brunoProject);

            var pulled = await bruno.Resolve<IIssueService>().GetIssueFromIdAsync(issue.Id);
            Assert.Equal(issue.Id, pulled.Issue.Id);
            // The pulled issue carries the same Id and a positive Number.
            Assert.True(pulled.Issue.Number > 0);
        }
    }
}
