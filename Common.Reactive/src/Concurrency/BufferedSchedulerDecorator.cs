/*
 * Buffers scheduled actions for a fixed time span: the first action queued after a batch starts
 * one timer, and when it expires every action queued in the meantime runs together as one batch on
 * the inner scheduler.
 */
using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Common.Contract.Logger;

namespace Common.Reactive.Concurrency
{
    public class BufferedSchedulerDecorator : BaseBatchActionSchedulerDecorator
    {
        private readonly IScheduler _innerScheduler;
        private readonly TimeSpan _bufferTimeSpan;
        private readonly bool _delaySchedulingUsingTask;

        public BufferedSchedulerDecorator(ILogger logger, IScheduler innerScheduler, TimeSpan bufferTimeSpan, bool delaySchedulingUsingTask = false) 
            : base(logger, innerScheduler)
        {
            _innerScheduler = innerScheduler;
            _bufferTimeSpan = bufferTimeSpan;
            _delaySchedulingUsingTask = delaySchedulingUsingTask;
        }

        protected override void DoInnerScheduling()
        {
            // The base calls this right after adding an action under its lock, so a count of one
            // means the list was empty until now; later actions join the pending batch without
            // starting another timer.
            if (ActionWrappers.Count == 1)
            {
                // Only schedule it once when we get a first action.
                if (_delaySchedulingUsingTask)
                {
                    Task.Delay(_bufferTimeSpan)
                        .ContinueWith(t => ScheduleBatchExecution($"Buff-{Guid.NewGuid()}"))
                        .ConfigureAwait(false);
                }
                else
                {
                    _innerScheduler.Schedule(_bufferTimeSpan, () => ScheduleBatchExecution($"Buff-{Guid.NewGuid()}"));
                }
            }
        }
    }
}
