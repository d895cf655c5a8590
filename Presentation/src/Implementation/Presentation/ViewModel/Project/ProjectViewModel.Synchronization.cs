/*
 * Holds the per-synchronization record of steps, each a step view model paired with its start and
 * stop times, keyed by the step's Id.
 */
using System;
using System.Collections.Generic;
using Presentation.ViewModel.Project;

namespace Presentation.Implementation.Presentation.ViewModel.Project
{
    #region State

    public sealed class ProjectSynchronizationViewModelMutableState
    {
        private readonly IDictionary<string, (ProjectSynchronizationStepViewModel, SynchronizationStepState)> _stepStates;

        public ProjectSynchronizationViewModelMutableState()
        {
            _stepStates = new Dictionary<string, (ProjectSynchronizationStepViewModel, SynchronizationStepState)>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when a step with the same Id is already present.
        /// Without a given state, the step starts with no times.
        /// </summary>
        public void AddStep(ProjectSynchronizationStepViewModel projectSynchronizationStepViewModel, SynchronizationStepState? synchronizationStepState = null)
        {
            _stepStates.Add(
                projectSynchronizationStepViewModel.Id,
                (projectSynchronizationStepViewModel, synchronizationStepState ?? new SynchronizationStepState()));
        }

        public bool TryGetStepState(string stepId, out (ProjectSynchronizationStepViewModel ProjectSynchronizationStepViewModel, SynchronizationStepState StepState) state)
        {
            return _stepStates.TryGetValue(stepId, out state);
        }

        public IEnumerable<(ProjectSynchronizationStepViewModel ProjectSynchronizationStepViewModel, SynchronizationStepState StepState)> GetAllStepStates()
        {
            // Returns the dictionary's live value collection, not a copy, so adding a step during
            // enumeration makes the enumeration throw.
            return _stepStates.Values;
        }

        public class SynchronizationStepState
        {
            public DateTime? StartedTime { get; set; }
            public DateTime? StoppedTime { get; set; }
            /// <summary>
            /// Example: started 10:00:00 and stopped 10:00:05 gives 5 s. A step that is started but
            /// not stopped is measured against DateTime.Now and grows on each read, and a step
            /// never started gives zero.
            /// </summary>
            public TimeSpan ElapsedTime => !StartedTime.HasValue ? TimeSpan.Zero : ((StoppedTime ?? DateTime.Now) - StartedTime.Value);
        }
    }
    #endregion
}
