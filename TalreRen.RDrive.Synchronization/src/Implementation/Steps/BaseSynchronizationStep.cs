/*
 * Every synchronization step runs through this shared wrapper. The public ExecuteStepAsync tags
 * the progress manager with the step's kind, then hands the work to the derived class's protected
 * overload, passing the manager as its progress reporter. After that it reports the step as
 * completed, so the manager must also implement IProgress<double?> for the cast to succeed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    internal abstract class BaseSynchronizationStep<TInput, TOutput> : ISynchronizationStep<TInput, TOutput>
    {
        public abstract SynchronizationStep SynchronizationStep { get; }

        public async Task<TOutput> ExecuteStepAsync(ISynchronizationConfiguration configuration, IStepProgressManager stepProgressManager, TInput input, CancellationToken cancellationToken)
        {
            stepProgressManager.SetStepType(SynchronizationStep);
            TOutput result = await ExecuteStepAsync(configuration, (IProgress<double?>)stepProgressManager, input, cancellationToken);
            // This check runs after the derived work returns, so a cancelled run is never marked
            // completed, even when the step itself ignored the token.
            cancellationToken.ThrowIfCancellationRequested();
            stepProgressManager.OnStepCompleted();
            return result;
        }

        protected abstract Task<TOutput> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, TInput input, CancellationToken cancellationToken);
    }
}
