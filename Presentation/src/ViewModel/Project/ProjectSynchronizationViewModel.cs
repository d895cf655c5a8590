/*
 * Shows the steps and the final error of one synchronization, the one the given handle describes.
 * The constructor registers the instance with the reporting registry and adds the matching removal
 * to Disposables, so disposing the view model unregisters it. The delegate builds the step list
 * through an out parameter and returns a disposable that keeps the steps current. When a
 * completion is reported for the handle's target project, the error message is computed and
 * assigned to SynchronizationError on the main thread.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Project;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Project
{
    /// <summary>
    /// A view model for project synchronization errors.
    /// </summary>
    public class ProjectSynchronizationViewModel : BaseViewModel, IProjectSynchronizationReportingService
    {
        private readonly IProjectSynchronizationViewModelDelegate _projectSynchronizationViewModelDelegate;
        private readonly ISynchronizationHandle _synchronizationHandle;
        private readonly IProjectSynchronizationReportingServiceRegistry _projectSynchronizationReportingServiceRegistry;
        /// <summary>
        /// Assigned once, through the delegate's out parameter, and never replaced afterward.
        /// </summary>
        private readonly IReadOnlyList<ProjectSynchronizationStepViewModel> _steps;

        public ProjectSynchronizationViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,  IProjectSynchronizationViewModelDelegate projectSynchronizationViewModelDelegate, ISynchronizationHandle synchronizationHandle, IProjectSynchronizationReportingServiceRegistry projectSynchronizationReportingServiceRegistry) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // The checks run before anything is registered, so a null argument throws without
            // leaving this instance in the registry.
            projectSynchronizationViewModelDelegate.AssertNotNull(nameof(projectSynchronizationViewModelDelegate));
            synchronizationHandle.AssertNotNull(nameof(synchronizationHandle));
            projectSynchronizationReportingServiceRegistry.AssertNotNull(nameof(projectSynchronizationReportingServiceRegistry));

            _projectSynchronizationViewModelDelegate = projectSynchronizationViewModelDelegate;
            _synchronizationHandle = synchronizationHandle;
            _projectSynchronizationReportingServiceRegistry = projectSynchronizationReportingServiceRegistry;
            
            _projectSynchronizationReportingServiceRegistry.AddProjectSynchronizationReportingService(this);
            
            // Runs when Disposables is disposed, so the registry does not go on holding a disposed
            // view model.
            Disposable.Create(() => { _projectSynchronizationReportingServiceRegistry.RemoveProjectSynchronizationReportingService(this); })
                .DisposeWith(Disposables);
            
            // The returned disposable is tied to this view model, so step maintenance stops when
            // the view model is disposed.
            _projectSynchronizationViewModelDelegate
                .CreateAndMaintainSteps(_synchronizationHandle, out _steps)
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Steps within the project synchronization.
        /// </summary>
        public IReadOnlyList<ProjectSynchronizationStepViewModel> Steps => _steps;
        
        /// <summary>
        /// Set only in OnProjectSynchronizationCompleted; the [Reactive] attribute notifies
        /// bindings when it changes.
        /// </summary>
        [Reactive]
        public IProjectSynchronizationError SynchronizationError { get; private set; }
        
        public void OnProjectSynchronizationStarted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object> attachments = null)
        {
            // No impl, not needed
        }

        public void OnProjectSynchronizationCompleted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object> attachments = null)
        {
            // The registry can report any project, so calls for a project whose Id differs from
            // the handle's target are ignored. A null project with a null target both give null,
            // and processing continues.
            if (project?.Id != _synchronizationHandle.TargetProject?.Id) return;
            
            // The message is built from the handle passed to this call, not from the stored one.
            // ObserveOn makes the property assignment, and the UI updates it drives, run on the
            // main-thread scheduler.
            Observable.Return(_projectSynchronizationViewModelDelegate.GetSynchronizationErrorMessage(project, synchronizationHandle.GetSynchronizationException(), attachments))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.SynchronizationError);
        }
    }
}
