/*
 * Rewrites each message with a LogFormatter delegate before passing it to an inner logger, and
 * shares that logger's name and level.
 */
using Common.Contract.Logger;
using Common.Extension;

namespace Common.Logger
{
    public class FormattedLogger : AbstractLogger
    {
        private readonly ILogger _logger;
        private readonly LogFormatter _formatter;

        /// <summary>
        /// The null-conditional lets a null logger fail at the base constructor's name assertion
        /// rather than with a NullReferenceException.
        /// </summary>
        public FormattedLogger(ILogger logger, LogFormatter formatter) : base(logger?.Name)
        {
            logger.AssertNotNull(nameof(logger));
            formatter.AssertNotNull(nameof(formatter));
            _logger = logger;
            _formatter = formatter;
        }

        public override LogLevel LogLevel
        {
            get => _logger.LogLevel;
            set => _logger.LogLevel = value;
        }

        public override void Dispose()
        {
        }

        protected override void DoLog(LogLevel logLevel, string log)
        {
            // The formatter receives the inner logger, the level and the raw text, and its result
            // is logged at the same level.
            _logger.Log(logLevel, _formatter(_logger, logLevel, log));
        }
    }
}
