/*
 * Base class for loggers. Each level-specific method routes into Log, which applies the level
 * filter and the disposed check and then hands the message to the subclass's DoLog. A subclass
 * either implements DoLog or overrides Log to bypass the filter.
 */
using Common.Extension;

namespace Common.Logger
{
    public abstract class AbstractLogger : Contract.Logger.ILogger
    {
        private readonly string _name;

        protected AbstractLogger(string name)
        {
            name.AssertNotNull(nameof(name));
            _name = name;
        }

        /// <summary>
        /// Virtual so that wrapping loggers can forward the level to an inner logger.
        /// </summary>
        public virtual Contract.Logger.LogLevel LogLevel { get; set; }

        public virtual string Name => _name;

        protected bool IsDisposed { get; set; }

        protected abstract void DoLog(Contract.Logger.LogLevel logLevel, string log);

        public void Debug(string log)
        {
            Log(Contract.Logger.LogLevel.Debug, log);
        }

        public abstract void Dispose();

        public void Error(string log)
        {
            Log(Contract.Logger.LogLevel.Error, log);
        }

        public void Fatal(string log)
        {
            Log(Contract.Logger.LogLevel.Fatal, log);
        }

        public void Info(string log)
        {
            Log(Contract.Logger.LogLevel.Info, log);
        }

        public void Trace(string log)
        {
            Log(Contract.Logger.LogLevel.Trace, log);
        }

        public void Warn(string log)
        {
            Log(Contract.Logger.LogLevel.Warn, log);
        }

        public virtual void Log(Contract.Logger.LogLevel logLevel, string log)
        {
            // A message passes when its level is at or above LogLevel in the enum's order; once
            // IsDisposed is set, nothing reaches DoLog.
            if (logLevel >= LogLevel && !IsDisposed)
            {
                DoLog(logLevel, log);
            }
        }
    }
}
