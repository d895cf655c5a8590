/*
 * Step-by-step progress of a synchronization. Completed and remaining steps are observable
 * read-only collections beside the current step, and property changes are notified.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport;

namespace Business.Contract.Service.Project.Synchronization
{
    public interface ISynchronizationProgress : INotifyPropertyChanged
    {
        ReadOnlyObservableCollection<SynchronizationStepType> CompletedSynchronizationSteps { get; }

        ReadOnlyObservableCollection<SynchronizationStepType> RemainingSynchronizationSteps { get; }

        SynchronizationStepType CurrentSynchronizationStep { get; }

        /// <summary>
        /// Both percentages are nullable doubles and may have no value, for example before a step
        /// can measure its work.
        /// </summary>
        double? CurrentSynchronizationStepPercentageComplete { get; }

        double? TotalPercentageComplete { get; }

        /// <summary>
        /// Report for the current step. The pull data, pull resource archive and push resource
        /// reports extend its base with byte and count figures.
        /// </summary>
        ISynchronizationStepBasicProgressReport SynchronizationStepExtraInfo { get; }
    }
}
