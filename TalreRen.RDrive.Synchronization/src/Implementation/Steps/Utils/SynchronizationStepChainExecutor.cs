/*
 * Chains synchronization steps whose output and input types line up, runs them one after another,
 * and folds each step's own progress into one overall percentage. The Builder collects executors
 * in order, and StepBuilder links each new executor as the Next of the previous one. Build turns
 * the raw weights into shares of their total. A run first lists the steps, then shares one
 * ChainProgress among per-step StepProgressManagers and starts the first executor, which awaits
 * its step and then calls the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps.Utils
{
    /// <summary>
    /// Runs a chain of steps in order, each on the output of the one before, and reports the
    /// progress of the whole chain to the configuration's progress.
    /// </summary>
    /// <typeparam name="TInput">The input of the first step.</typeparam>
    internal class SynchronizationStepChainExecutor<TInput>
    {
        private readonly IStepExecutor<TInput> _firstStepExecutor;

        private SynchronizationStepChainExecutor(IStepExecutor<TInput> firstStepExecutor)
        {
            _firstStepExecutor = firstStepExecutor;
        }

        public Task ExecuteStepsAsync(ISynchronizationConfiguration configuration, TInput input, CancellationToken cancellationToken)
        {
            // Walks the Next links so that the step list matches the order in which the steps will
            // actually run.
            var steps = new List<SynchronizationStep>();
            for (IStepExecutor executor = _firstStepExecutor; executor != null; executor = executor.NextStepExecutor)
                steps.Add(executor.SynchronizationStep);

            var state = new ChainProgress(configuration.Progress, steps);
            // The factory makes one manager per executor when that executor runs, and every
            // manager writes into the same ChainProgress.
            return _firstStepExecutor.ExecuteStepAndNextStepAsync(configuration, executor => new StepProgressManager(executor, state), input, cancellationToken);
        }

        /// <summary>
        /// Adds the steps in order; their weights are relative to each other.
        /// </summary>
        public class Builder
        {
            private readonly List<StepExecutor> _executors = new List<StepExecutor>();

            /// <summary>
            /// Must be called first: the executor it adds becomes _executors[0], which Build casts
            /// to the chain's input type.
            /// </summary>
            public StepBuilder<TOutput> WithFirstStep<TOutput>(ISynchronizationStep<TInput, TOutput> step, float weight)
            {
                return new StepBuilder<TOutput>(this, Add(step, weight));
            }

            public SynchronizationStepChainExecutor<TInput> Build()
            {
                // The weights are normalised into fractions that sum to 1. For example, weights 1
                // and 3 give step weights 0.25 and 0.75. Build needs at least one step and a
                // non-zero total weight.
                var totalWeight = _executors.Sum(e => (double)e.Weight);
                foreach (var executor in _executors)
                    executor.StepWeight = executor.Weight / totalWeight;
                return new SynchronizationStepChainExecutor<TInput>((IStepExecutor<TInput>)_executors[0]);
            }

            private StepExecutor<TStepInput, TOutput> Add<TStepInput, TOutput>(ISynchronizationStep<TStepInput, TOutput> step, float weight)
            {
                var executor = new StepExecutor<TStepInput, TOutput>(step.AssertNotNull(nameof(step)), weight);
                _executors.Add(executor);
                return executor;
            }

            public class StepBuilder<TValue>
            {
                private readonly Builder _builder;
                private readonly IStepExecutorLink<TValue> _last;

                internal StepBuilder(Builder builder, IStepExecutorLink<TValue> last)
                {
                    _builder = builder;
                    _last = last;
                }

                public StepBuilder<TOutput> WithNextStep<TOutput>(ISynchronizationStep<TValue, TOutput> step, float weight)
                {
                    var executor = _builder.Add(step, weight);
                    // This links the previous step's output to the new step's input, and the
                    // generic types keep those two types equal.
                    _last.Next = executor;
                    return new StepBuilder<TOutput>(_builder, executor);
                }

                public Builder Complete() => _builder;
            }
        }

        internal interface IStepExecutorLink<TOutput>
        {
            IStepExecutor<TOutput> Next { set; }
        }

        private abstract class StepExecutor
        {
            public float Weight { get; protected set; }
            /// <summary>
            /// This is the fraction of the whole run that the step accounts for. Build sets it, and
            /// progress reports read it.
            /// </summary>
            public double StepWeight { get; set; }
        }

        private class StepExecutor<TStepInput, TOutput> : StepExecutor, IStepExecutor<TStepInput>, IStepExecutorLink<TOutput>
        {
            private readonly ISynchronizationStep<TStepInput, TOutput> _step;

            public StepExecutor(ISynchronizationStep<TStepInput, TOutput> step, float weight)
            {
                _step = step;
                Weight = weight;
            }

            public IStepExecutor<TOutput> Next { get; set; }
            public IStepExecutor NextStepExecutor => Next;
            public SynchronizationStep SynchronizationStep => _step.SynchronizationStep;

            public async Task ExecuteStepAndNextStepAsync(ISynchronizationConfiguration configuration, Func<IStepExecutor, IStepProgressManager> stepProgressManagerFactory, TStepInput input, CancellationToken cancellationToken)
            {
                // Cancellation is checked before each step, so a token cancelled mid-chain stops
                // the chain at the next step boundary.
                cancellationToken.ThrowIfCancellationRequested();
                var output = await _step.ExecuteStepAsync(configuration, stepProgressManagerFactory(this), input, cancellationToken);
                // The last step has no Next, so the recursion ends there. An exception from any
                // step stops the remaining steps.
                if (Next != null)
                    await Next.ExecuteStepAndNextStepAsync(configuration, stepProgressManagerFactory, output, cancellationToken);
            }
        }

        /// <summary>
        /// The progress of a run shared by the managers of its steps.
        /// </summary>
        private class ChainProgress
        {
            public ChainProgress(IProgress<SynchronizationProgress> progress, IList<SynchronizationStep> steps)
            {
                Progress = progress;
                Value = new SynchronizationProgress
                {
                    CompletedSynchronizationSteps = new List<SynchronizationStep>(),
                    RemainingSynchronizationSteps = steps,
                    TotalPercentageComplete = 0,
                };
            }

            public IProgress<SynchronizationProgress> Progress { get; }
            /// <summary>
            /// Value is one object that changes throughout the run. Its remaining-step list is the
            /// list built in ExecuteStepsAsync, and SetStepType removes entries from it.
            /// </summary>
            public SynchronizationProgress Value;
            /// <summary>
            /// This is the sum of the step weights of the completed steps, in the range 0 to 1.
            /// </summary>
            public double CompletedWeight;

            public void Report(double? stepPercentage, double stepWeight)
            {
                Value.CurrentSynchronizationStepPercentageComplete = stepPercentage;
                // The step percentage runs from 0 to 100, and null counts as 0. For example, with
                // step weights 0.25 and 0.75, after the first step completes, 50% of the second
                // gives 0.25*100 + 0.75*50 = 62.5.
                Value.TotalPercentageComplete = CompletedWeight * 100 + stepWeight * stepPercentage.GetValueOrDefault();
                // A clone is reported rather than Value itself, which keeps changing as the run
                // goes on.
                Progress.Report(Value.Clone());
            }
        }

        private class StepProgressManager : IStepProgressManager
        {
            private readonly IStepExecutor _executor;
            private readonly ChainProgress _chainProgress;

            public StepProgressManager(IStepExecutor executor, ChainProgress chainProgress)
            {
                _executor = executor;
                _chainProgress = chainProgress;
            }

            public void SetStepType(SynchronizationStep synchronizationStep)
            {
                // Remove drops only the first matching entry, so a step type that appears twice
                // stays listed once.
                _chainProgress.Value.RemainingSynchronizationSteps.Remove(synchronizationStep);
                _chainProgress.Value.CurrentSynchronizationStep = synchronizationStep;
                // Reporting null clears the step's own percentage and shows only the completed
                // weight as the total.
                _chainProgress.Report(null, _executor.StepWeight);
            }

            public void Report(double? value) => _chainProgress.Report(value, _executor.StepWeight);

            public void OnStepCompleted()
            {
                _chainProgress.Value.CompletedSynchronizationSteps.Add(_chainProgress.Value.CurrentSynchronizationStep);
                // The weight is added before the report, so the report with weight 0 shows exactly
                // CompletedWeight*100, for example 25 after the first of two steps weighted 1 and
                // 3.
                _chainProgress.CompletedWeight += _executor.StepWeight;
                _chainProgress.Report(100, 0);
            }
        }
    }
}
