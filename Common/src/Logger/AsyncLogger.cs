/*
 * Hands every log call to an inner logger through a SequentialTaskScheduler. Callers return at
 * once, and the messages are written one at a time on a single thread in the order they were
 * queued.
 */
using System;
using Common.Contract.Logger;
using Common.Extension;
using Common.Tasks;

namespace Common.Logger
{
    public class AsyncLogger : AbstractLogger
    {
        private readonly ILogger _innerLogger;
        private readonly System.Threading.Tasks.TaskScheduler _taskScheduler;

        public AsyncLogger(string name, ILogger innerLogger) : base(name)
        {
            innerLogger.AssertNotNull(nameof(innerLogger));
            _innerLogger = innerLogger;
            // Each AsyncLogger creates its own scheduler, and so its own thread.
            _taskScheduler = new SequentialTaskScheduler();
        }

        public override LogLevel LogLevel
        {
            get => _innerLogger.LogLevel;
            set => _innerLogger.LogLevel = value;
        }

        /// <summary>
        /// Log is overridden so no filtering happens here; the inner logger applies its own level
        /// when the task runs.
        /// </summary>
        public override void Log(Contract.Logger.LogLevel logLevel, string log)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                _innerLogger.Log(logLevel, log);
            },
            System.Threading.CancellationToken.None,
            System.Threading.Tasks.TaskCreationOptions.DenyChildAttach,
            _taskScheduler);
        }

        /// <summary>
        /// Log never calls the base implementation, so this method is not reached through it.
        /// </summary>
        protected override void DoLog(Contract.Logger.LogLevel logLevel, string log)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Stops the scheduler's thread; messages still queued are not written, and the inner
        /// logger is not disposed.
        /// </summary>
        public override void Dispose()
        {
            (_taskScheduler as IDisposable)?.Dispose();
        }
    }
}
