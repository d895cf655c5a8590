using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps.Utils
{
    /// <summary>
    /// An executor based on the chain of responsibility pattern.
    /// </summary>
    internal interface IStepExecutor
    {
        /// <summary>
        /// The step this executor runs, used for progress reporting.
        /// </summary>
        SynchronizationStep SynchronizationStep { get; }

        /// <summary>
        /// Null marks the last executor in the chain.
        /// </summary>
        IStepExecutor NextStepExecutor { get; }

        /// <summary>
        /// Gets the weight of this step. From 0 to 1.
        ///  e.g.;
        ///  let's say that you have 3 chained steps: S1, S2, S3.
        ///  You want the S1 to represent 10% of the global execution time.
        ///  S2 represents 80%.
        ///  S3 represents 10%.
        ///  You need to give them a weight relative of its execution time:
        ///  S1.Weight = 0.1.
        ///  S2.Weight = 0.8.
        ///  S3.Weight = 0.1
        /// </summary>
        double StepWeight { get; }
    }

    /// <summary>
    /// An executor based on the chain of responsibility pattern.
    /// It uses the value returned by its last step to assign it to the next step's input.
    /// </summary>
    /// <typeparam name="TValue">The type of the input required by the current step, and the output of the next step.</typeparam>
    internal interface IStepExecutor<TValue> : IStepExecutor
    {
        /// <summary>
        /// The factory is given this executor so the progress manager can weight progress by its
        /// StepWeight; the weights of a chain should add up to 1.
        /// </summary>
        Task ExecuteStepAndNextStepAsync(ISynchronizationConfiguration configuration, global::System.Func<IStepExecutor, IStepProgressManager> stepProgressManagerFactory, TValue input, CancellationToken cancellationToken);
    }
}
