/*
 * Tracks which synchronization steps are done, which one runs now and which remain, so observers
 * can bind to them. The constructor seeds the remaining list with the given steps in order and
 * starts with no current step. MoveToNextStep then pops steps off the front of that list and
 * pushes the previous current step onto the completed list. SetSpecificSynchronizationStep handles
 * steps outside the planned list. The mutable collections stay private and are exposed only
 * through read-only observable wrappers, so observers get change notifications while only this
 * class edits the lists.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Business.Contract.Service.Project.Synchronization;
using Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport;
using Common.Extension;

namespace Business.Implementation.Synchronization
{
    /// <summary>
    /// The PropertyChanged weaver makes the auto-property setters raise PropertyChanged, which is
    /// why the event is declared here but raised nowhere in the shown code.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    internal class SynchronizationProgress : ISynchronizationProgress
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private readonly ObservableCollection<SynchronizationStepType> _completedSynchronizationStepsObservableCollection;
        private readonly ObservableCollection<SynchronizationStepType> _remainingSynchronizationStepsObservableCollection;

        public SynchronizationProgress(IEnumerable<SynchronizationStepType> allSteps)
        {
            allSteps.AssertNotNull(nameof(allSteps));
            // The order of allSteps becomes the order MoveToNextStep walks through.
            _remainingSynchronizationStepsObservableCollection = new ObservableCollection<SynchronizationStepType>(allSteps);
            RemainingSynchronizationSteps = new ReadOnlyObservableCollection<SynchronizationStepType>(_remainingSynchronizationStepsObservableCollection);

            _completedSynchronizationStepsObservableCollection = new ObservableCollection<SynchronizationStepType>();
            CompletedSynchronizationSteps = new ReadOnlyObservableCollection<SynchronizationStepType>(_completedSynchronizationStepsObservableCollection);

            CurrentSynchronizationStep = SynchronizationStepType.None;
        }

        public ReadOnlyObservableCollection<SynchronizationStepType> CompletedSynchronizationSteps { get; }
        public ReadOnlyObservableCollection<SynchronizationStepType> RemainingSynchronizationSteps { get; }
        public SynchronizationStepType CurrentSynchronizationStep { get; private set; }
        public double? CurrentSynchronizationStepPercentageComplete { get; set; }
        public double? TotalPercentageComplete { get; set; }
        public ISynchronizationStepBasicProgressReport
            SynchronizationStepExtraInfo
        {
            get; set;
        }

        internal void MoveToNextStep(SynchronizationStepType synchronizationStepType)
        {
            // Reporting the step that is already running does nothing, so repeated reports of one
            // step are harmless.
            if (CurrentSynchronizationStep == synchronizationStepType)
                return;
            var remainingStepIndex = _remainingSynchronizationStepsObservableCollection.IndexOf(synchronizationStepType);
            if (remainingStepIndex < 0)
                throw new Exception($"{synchronizationStepType} do not appear to be a remaining step");

            // Pops index + 1 entries so that any skipped steps end up completed. Example: with
            // remaining [A, B, C], current None and target B, the index is 1. The first pass makes
            // A current without completing None. The second pass completes A and makes B current,
            // leaving [C].
            for (int i = 0; i <= remainingStepIndex; i++)
            {
                var currentStepType = CurrentSynchronizationStep;
                // Setting 1 and then null lets observers see the outgoing step finish before the
                // new step starts with unknown progress.
                CurrentSynchronizationStepPercentageComplete = 1;
                var nextStepType = _remainingSynchronizationStepsObservableCollection[0];
                _remainingSynchronizationStepsObservableCollection.RemoveAt(0);
                if (currentStepType != SynchronizationStepType.None)
                    _completedSynchronizationStepsObservableCollection.Add(currentStepType);
                CurrentSynchronizationStep = nextStepType;
                CurrentSynchronizationStepPercentageComplete = null;
            }
        }

        internal void SetSpecificSynchronizationStep(SynchronizationStepType synchronizationStepType)
        {
            // Only for steps outside the remaining list. The remaining list is left unchanged, and
            // the current step, whatever it is, goes to the completed list.
            if (_remainingSynchronizationStepsObservableCollection.Contains(synchronizationStepType))
                throw new Exception("This synchronization step type is part of the remaining steps, use MoveToNextStep method instead");

            _completedSynchronizationStepsObservableCollection.Add(CurrentSynchronizationStep);
            CurrentSynchronizationStep = synchronizationStepType;
        }
    }
}
