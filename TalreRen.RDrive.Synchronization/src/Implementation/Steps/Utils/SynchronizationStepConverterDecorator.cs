/*
 * Adapts a step to a place in a chain where the value types differ from the step's own. The chain
 * input is converted for the step, and the chain output is built from both the original input and
 * the step's result, so values the step does not use can pass through to later steps. The step
 * type and the progress manager are those of the wrapped step.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Steps;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps.Utils
{
    /// <summary>
    /// Runs a step on a value converted from the chain's input, then builds the chain's output from
    /// that input and the step's output.
    /// </summary>
    internal class SynchronizationStepConverterDecorator<TInput, TStepInput, TStepOutput, TOutput> : ISynchronizationStep<TInput, TOutput>
    {
        private readonly ISynchronizationStep<TStepInput, TStepOutput> _step;
        private readonly Func<TInput, TStepInput> _inputConverter;
        private readonly Func<TInput, TStepOutput, TOutput> _outputConverter;

        public SynchronizationStepConverterDecorator(ISynchronizationStep<TStepInput, TStepOutput> step, Func<TInput, TStepInput> inputConverter, Func<TInput, TStepOutput, TOutput> outputConverter)
        {
            _step = step;
            _inputConverter = inputConverter;
            _outputConverter = outputConverter;
        }

        /// <summary>
        /// The wrapped step's type is reported, so the chain lists and tracks the decorator as that
        /// step.
        /// </summary>
        public SynchronizationStep SynchronizationStep => _step.SynchronizationStep;

        public async Task<TOutput> ExecuteStepAsync(ISynchronizationConfiguration configuration, IStepProgressManager stepProgressManager, TInput input, CancellationToken cancellationToken)
        {
            // The input converter runs before the step starts. If it throws, the step never runs.
            var output = await _step.ExecuteStepAsync(configuration, stepProgressManager, _inputConverter(input), cancellationToken);
            // The output converter runs only after the step succeeds, and it gets the original
            // input, not the converted one.
            return _outputConverter(input, output);
        }
    }
}
