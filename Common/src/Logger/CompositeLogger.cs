using System.Collections.Generic;
using Common.Contract.Logger;

namespace Common.Logger
{
    /// <summary>
    /// A logger which can write into multiple other loggers to avoid multiple log calls
    /// on several instances.
    /// </summary>
    /// <see cref="AbstractLogger"/>
    public class CompositeLogger : AbstractLogger
    {
        private LogLevel _logLevel;

        public CompositeLogger(string name) : base(name)
        {
        }

        public override LogLevel LogLevel
        {
            get => _logLevel;
            set
            {
                // Pushes the level to loggers already in the list; loggers added later keep their
                // own level.
                _logLevel = value;
                foreach (var logger in Loggers)
                {
                    logger.LogLevel = _logLevel;
                }
            }
        }

        public IList<ILogger> Loggers { get; } = new List<ILogger>();

        public CompositeLogLevelMode LogLevelMode { get; set; }

        public override void Log(LogLevel logLevel, string log)
        {
            // Pass-through mode skips this logger's own filter and lets each child decide by its own
            // level.
            if (LogLevelMode == CompositeLogLevelMode.PassThrough)
            {
                foreach (var logger in Loggers)
                {
                    logger.Log(logLevel, log);
                }
            }
            else
            {
                // Any other mode filters by this logger's level first.
                base.Log(logLevel, log);
            }
        }

        protected override void DoLog(LogLevel logLevel, string log)
        {
            foreach (var logger in Loggers)
            {
                // Static mode reimposes this logger's level on each child before every write,
                // overriding changes made on the child.
                if (LogLevelMode == CompositeLogLevelMode.Static)
                {
                    logger.LogLevel = LogLevel;
                }

                logger.Log(logLevel, log);
            }
        }

        public override void Dispose()
        {
        }
    }
}
