/*
 * Tests the project launch pad's informative messages and its back navigation. LaunchPad builds a
 * ProjectLaunchPadViewModel whose only message factory is
 * ProjectHasNoDrawingProjectLaunchPadInformativeMessageFactory over a stubbed drawing service,
 * activates it and returns it. The project manager and navigation stubs are fields, so tests can
 * inspect the calls that the back command makes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Drawing;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Manager;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Message;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Project.LaunchPad;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.Presentation.ViewModel
{
    public class ProjectLaunchPadViewModelTests
    {
        private readonly Stub<IProjectManager> _projectManager = Stub<IProjectManager>.Create();
        private readonly Stub<INavigationService> _navigation = Stub<INavigationService>.Create();

        private static T S<T>() where T : class => Stub<T>.Create().Object;

        /// <summary>
        /// Passing no drawings gives the drawing service an empty result, which is the case that
        /// should raise the warning.
        /// </summary>
        private ProjectLaunchPadViewModel LaunchPad(params IDrawingAggregate[] drawings)
        {
            var drawingService = Stub<IDrawingService>.Create().Returns("GetAllDrawingsAsync", Task.FromResult(drawings.AsEnumerable()));
            var messages = new ProjectLaunchPadInformativeMessageProvider(S<IErrorTracker>(),
                new[] { new ProjectHasNoDrawingProjectLaunchPadInformativeMessageFactory(drawingService.Object) });
            var launchPadDelegate = new ProjectLaunchPadViewModelDelegate(S<IProjectLaunchPadFeatureGroupProvider>(), messages, S<IProjectLaunchPadShortcutProvider>());
            var vm = new ProjectLaunchPadViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                _navigation.Object, _projectManager.Object, user => null, project => null, launchPadDelegate, () => "1.0", S<IUser>(), S<IProject>());
            vm.Activator.Activate();
            return vm;
        }

        /// <summary>
        /// Polls every 10 ms until the condition holds or 5 seconds pass; on timeout it returns
        /// without failing, and the assertion that follows reports the problem.
        /// </summary>
        private static void Eventually(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(5))
                Thread.Sleep(10);
        }

        [Fact]
        public void ProjectWithoutDrawingsShowsAWarning()
        {
            var vm = LaunchPad();

            // Messages can arrive after activation returns, so the test waits for the first one
            // before asserting.
            Eventually(() => vm.InformativeMessages.Count > 0);

            Assert.Equal(MessageLevel.Warning, Assert.Single(vm.InformativeMessages).Level);
        }

        [Fact]
        public async Task ProjectWithDrawingsGetsNoMessageOnceTheyAreLoaded()
        {
            var drawingService = Stub<IDrawingService>.Create().Returns("GetAllDrawingsAsync", Task.FromResult(new[] { S<IDrawingAggregate>() }.AsEnumerable()));

            // Take(2) stops after two emissions, and awaiting an observable yields its last value,
            // so this is the second list, emitted after the drawings load.
            var loaded = await new ProjectHasNoDrawingProjectLaunchPadInformativeMessageFactory(drawingService.Object).CreateObservableItems(S<IUser>(), S<IProject>()).Take(2);

            Assert.Empty(loaded);
        }

        [Fact]
        public void BackClosesTheProjectAndLeaves()
        {
            var vm = LaunchPad();

            vm.BackCommand.Execute().Wait();

            // The back command cleared the current project by setting it to null before navigating
            // away.
            Assert.Null(_projectManager.Call("set_CurrentProject")[0]);
            Assert.Contains(_navigation.Calls, c => c.Name == "PopNavigationStackAsync");
        }
    }
}
