/*
 * Runs queued tasks one at a time, in queue order, on one dedicated thread started in the
 * constructor, until Dispose cancels the wait.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Tasks
{
    public class SequentialTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly BlockingCollection<Task> _taskQueue = new BlockingCollection<Task>();
        private readonly Thread _thread;
        private readonly CancellationTokenSource _cancellation;
        private volatile bool _disposed;

        public SequentialTaskScheduler()
        {
            _cancellation = new CancellationTokenSource();
            // The thread is a foreground thread, so it keeps the process alive until Dispose is
            // called.
            _thread = new Thread(Run);
            _thread.Start();
        }

        public void Dispose()
        {
            _disposed = true;
            _cancellation.Cancel();
        }

        void Run()
        {
            // After Dispose the loop ends, and tasks still in the queue are never executed.
            while (!_disposed)
            {
                try
                {
                    // Take blocks until a task arrives or the token is cancelled; cancellation
                    // throws OperationCanceledException, which is caught so the loop can check
                    // _disposed again.
                    Task task = _taskQueue.Take(_cancellation.Token);
                    TryExecuteTask(task);
                }
                catch (OperationCanceledException) { }
            }
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return _taskQueue;
        }

        protected override void QueueTask(Task task)
        {
            _taskQueue.Add(task);
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            // Inline execution is allowed only on the scheduler's own thread, so tasks never run
            // on any other thread.
            return Thread.CurrentThread == _thread && TryExecuteTask(task);
        }
    }
}
