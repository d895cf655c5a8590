/*
 * Tests the project list view model against project aggregates served by a stubbed project
 * service. ProjectList pushes the given aggregates into a BehaviorSubject before the service stub
 * is told to return it, so the view model sees them on its first subscription. Later OnNext calls
 * on the same subject reach the list that already exists. All schedulers are immediate, so list
 * updates run on the test thread. The name filter is the exception: its test polls with
 * Eventually. Names activates each row before reading its name, and the expected arrays show the
 * rows sorted by display name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using ApplicationService.Contract.Device;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Business.Contract.Service.Project.Synchronization;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Project;
using Presentation.ViewModel.Project;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.Presentation.ViewModel
{
    public class ProjectListViewModelTests
    {
        /// <summary>
        /// Shared by every row view model built in ProjectList. Its ObserveProjects answer is set
        /// there, just before construction.
        /// </summary>
        private readonly Stub<IProjectService> _projectService = Stub<IProjectService>.Create();
        /// <summary>
        /// Starts with an empty array. As a BehaviorSubject it replays its latest value to each new
        /// subscriber.
        /// </summary>
        private readonly BehaviorSubject<IEnumerable<IProjectStatusAggregate>> _projects = new BehaviorSubject<IEnumerable<IProjectStatusAggregate>>(new IProjectStatusAggregate[0]);

        /// <summary>
        /// Shorthand for a stub object whose members all answer empty values.
        /// </summary>
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        private static IProjectStatusAggregate Project(string name, ProjectLocalDataStatus status)
        {
            // Id and DisplayName both return the given name, so one string identifies a project in
            // the assertions.
            var project = Stub<IProject>.Create().Returns("get_Id", name).Returns("get_DisplayName", name).Object;
            return Stub<IProjectStatusAggregate>.Create().Returns("get_Project", project).Returns("get_LocalDataStatus", status).Object;
        }

        /// <summary>
        /// The row factory builds a ProjectViewModel for each aggregate and passes the selected
        /// flag through unchanged.
        /// </summary>
        private ProjectListViewModel ProjectList(params IProjectStatusAggregate[] projects)
        {
            // The value is pushed before the service is stubbed and the view model is created, so
            // construction sees these projects and not the initial empty array.
            _projects.OnNext(projects);
            _projectService.Returns("ObserveProjects", _projects);
            var scheduler = new ImmediateSchedulerProvider();
            return new ProjectListViewModel(new RecordingLogger(), scheduler, S<IEventTracker>(), S<IErrorTracker>(), S<IConstantProvider>(),
                S<IProjectManager>(), _projectService.Object, S<IProjectLoaderService>(), S<IProjectArchiverService>(),
                (project, selected) => new ProjectViewModel(project, new RecordingLogger(), scheduler, S<IEventTracker>(), S<IErrorTracker>(),
                    S<IProjectViewModelDelegate>(), _projectService.Object, S<IProjectSynchronizationService>(),
                    S<IProjectSynchronizationReportingService>(), S<IBackgroundTaskService>(), S<IDialogConfigurationFactory>(),
                    S<IDialogService>(), S<IProjectArchiverService>(), S<IProjectSynchronizationCompatibilityService>(),
                    S<IProjectSynchronizationOptionsService>(), selected, handle => null),
                S<IDeviceStorageInfoService>());
        }

        /// <summary>
        /// The order follows the Projects collection. The tests pass Beta before Alpha and still
        /// expect Alpha first.
        /// </summary>
        private static string[] Names(ProjectListViewModel vm) =>
            vm.Projects.Select(p => { p.Activator.Activate(); return p.ProjectDisplayName; }).ToArray();

        /// <summary>
        /// Polls every 10 ms for up to 5 seconds and returns quietly on timeout, so the next
        /// assertion is the one that reports a failure.
        /// </summary>
        private static void Eventually(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(5))
                Thread.Sleep(10);
        }

        [Fact]
        public void OnlyDownloadedProjectsShowUntilAllAreAskedFor()
        {
            // Only Alpha is Downloaded, so it is the only row shown by default.
            var vm = ProjectList(Project("Beta", ProjectLocalDataStatus.NotDownloaded), Project("Alpha", ProjectLocalDataStatus.Downloaded));

            Assert.Equal(new[] { "Alpha" }, Names(vm));
            Assert.False(vm.AllProjectsShown);

            // Wait blocks until the command's observable completes, so the list is already updated
            // when it is read.
            vm.SetIsShowingAllProjectsCommand.Execute(true).Wait();

            Assert.Equal(new[] { "Alpha", "Beta" }, Names(vm));
        }

        [Fact]
        public void AllProjectsShowWhileNoneIsDownloaded()
        {
            // No project is downloaded, so the full list shows without asking and AllProjectsShown
            // is true.
            var vm = ProjectList(Project("Beta", ProjectLocalDataStatus.NotDownloaded), Project("Alpha", ProjectLocalDataStatus.NotDownloaded));

            Assert.Equal(new[] { "Alpha", "Beta" }, Names(vm));
            Assert.True(vm.AllProjectsShown);
        }

        [Fact]
        public void NameFilterKeepsProjectsContainingTheTextInAnyCase()
        {
            var vm = ProjectList(Project("Tower Alpha", ProjectLocalDataStatus.Downloaded), Project("Bridge", ProjectLocalDataStatus.Downloaded));
            Assert.Equal(2, vm.Projects.Count);

            // "ALPHA" matches "Tower Alpha" without regard to case. The test waits for the row
            // count to drop and does not assert straight away.
            vm.ProjectNameFilterText = "ALPHA";
            Eventually(() => vm.Projects.Count == 1);

            Assert.Equal(new[] { "Tower Alpha" }, Names(vm));
        }

        [Fact]
        public void ProjectsArrivingLaterJoinTheList()
        {
            var vm = ProjectList(Project("Alpha", ProjectLocalDataStatus.Downloaded));
            Assert.Single(vm.Projects);

            // The new emission repeats Alpha and adds Gamma. Gamma is SynchronizationInterrupted,
            // yet it joins the default list next to the Downloaded project.
            _projects.OnNext(new[] { Project("Alpha", ProjectLocalDataStatus.Downloaded), Project("Gamma", ProjectLocalDataStatus.SynchronizationInterrupted) });

            Assert.Equal(new[] { "Alpha", "Gamma" }, Names(vm));
        }
    }
}
