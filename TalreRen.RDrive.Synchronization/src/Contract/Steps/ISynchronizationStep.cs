using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract.Steps
{
    /// <summary>
    /// A synchronization step.
    /// </summary>
    internal interface ISynchronizationStep<in TInput, TOutput>
    {
        /// <summary>
        /// The synchronization step.
        /// </summary>
        SynchronizationStep SynchronizationStep { get; }

        /// <summary>
        /// Executes the synchronization step.
        /// </summary>
        Task<TOutput> ExecuteStepAsync(ISynchronizationConfiguration configuration, IStepProgressManager stepProgressManager, TInput input, CancellationToken cancellationToken);
    }
}
