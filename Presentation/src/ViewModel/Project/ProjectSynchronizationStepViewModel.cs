/*
 * Holds the display state of one synchronization step: title, icon, progress, status and extra
 * text lines. Each [Reactive] property raises change notifications when assigned, so bound views
 * refresh. Setters are internal, so only code in this assembly can change the step.
 */
using System.Collections.Generic;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Project
{
    /// <summary>
    /// A view model for a project synchronization step (i.e., project sharing upload or download).
    /// </summary>
    public class ProjectSynchronizationStepViewModel : BaseViewModel
    {
        /// <summary>
        /// Adds no state of its own and passes the shared services to the base view model.
        /// </summary>
        public ProjectSynchronizationStepViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
        }
        
        [Reactive]
        public string Title { get; internal set; }
        
        [Reactive]
        public IFontBasedIcon Icon { get; internal set; }

        [Reactive]
        public bool IsProgessIndeterminate { get; internal set; }
        
        [Reactive]
        public double Progress { get; internal set; }
        
        [Reactive]
        public SynchronizationStepStatus Status { get; internal set; }

        [Reactive]
        public IEnumerable<string> ExtraInfo { get; internal set; }

        /// <summary>
        /// Not exposed publicly; it lets code in this assembly tell the steps apart.
        /// </summary>
        internal string Id { get; set; }
    }
}
