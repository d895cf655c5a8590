using System;
using System.Diagnostics;

using Common.Contract.Logger;
using Common.Logger;

namespace Common.Extension
{
    /// <summary>
    ///     Defines <see cref="ILogger"/> extensions
    /// </summary>
    public static class LoggerExtensions
    {
        #region Classes

        /// <summary>
        /// Logs a start line on Start and the elapsed time on Dispose, intended for a using block
        /// around the measured section.
        /// </summary>
        private class LoggerTimeDisposable
            : IDisposable
        {
            #region Fields

            private readonly ILogger _logger;

            private readonly LogLevel _logLevel;

            private readonly string _logSectionName;

            private readonly Stopwatch _stopwatch;

            #endregion

            #region Constructors

            /// <summary>
            ///     Initializes a new instance of the <see cref="Common.Extension.LoggerExtensions.LoggerTimeDisposable" /> class.
            /// </summary>
            public LoggerTimeDisposable(ILogger logger, LogLevel logLevel, string logSectionName)
            {
                _logger = logger;
                _logLevel = logLevel;
                _logSectionName = logSectionName;
                _stopwatch = new Stopwatch();
            }

            #endregion

            #region Methods

            /// <summary>
            ///     Starts the timer on this instance
            /// </summary>
            public void Start()
            {
                // The stopwatch is started before the start line is written, so the elapsed time
                // includes the logging of that line.
                _stopwatch.Start();

                _logger.Log(_logLevel, $"{_logSectionName} -> Start");
            }

            /// <summary>
            ///     Stops the timer and logs the elapsed time
            /// </summary>
            public void Dispose()
            {
                _stopwatch.Stop();

                // Elapsed is formatted as a TimeSpan, e.g. 00:00:01.2345678.
                _logger.Log(_logLevel, $"{_logSectionName} -> Stopped: {_stopwatch.Elapsed}");
            }

            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Logs the exception as an error
        /// </summary>
        /// <param name="logger">Instance to which the log should be written</param>
        /// <param name="exception">Exception to log</param>
        /// <param name="formatter">Lazy formatter to create a log string</param>
        public static void Error(this ILogger logger, Exception exception, Func<Exception, string> formatter = null)
        {
            logger.AssertNotNull(nameof(logger));

            // If the formatter is null, do not use lazy formatting
            if (formatter == null)
                formatter = e => e.ToString();

            // exception is not checked; with the default formatter a null exception throws.
            logger.Error(formatter(exception));
        }

        /// <summary>
        ///     Logs the exception as fatal
        /// </summary>
        /// <param name="logger">Instance to which the log should be written</param>
        /// <param name="exception">Exception to log</param>
        /// <param name="formatter">Lazy formatter to create a log string</param>
        public static void Fatal(this ILogger logger, Exception exception, Func<Exception, string> formatter = null)
        {
            logger.AssertNotNull(nameof(logger));

            // If the formatter is null, do not use lazy formatting
            if (formatter == null)
                formatter = e => e.ToString();

            logger.Fatal(formatter(exception));
        }

        /// <summary>
        ///     Logs the message with the log level <paramref name="logLevel"/> if the last log level is greater or equal to it.
        ///     If the log level is not matched, the message will not be created.
        /// </summary>
        /// <param name="logger">Instance to which the log should be written</param>
        /// <param name="logLevel">Level to which the message should be logged</param>
        /// <param name="messageFactory">Lazy factory to create a message</param>
        public static void LazyLog(this ILogger logger, LogLevel logLevel, Func<string> messageFactory)
        {
            logger.AssertNotNull(nameof(logger));

            // Levels below the logger's threshold return before the factory runs, so an expensive
            // message is never built.
            if (logger.LogLevel > logLevel)
                return;

            // A null factory logs a null message rather than throwing.
            var message = messageFactory?.Invoke();

            logger.Log(logLevel, message);
        }

        /// <summary>
        ///     Starts a time measurement and logs the time when disposing
        /// </summary>
        public static IDisposable Time(this ILogger logger, string sectionName, LogLevel logLevel = LogLevel.Debug)
        {
            logger.AssertNotNull(nameof(logger));

            var handle = new LoggerTimeDisposable(logger, logLevel, sectionName);
            // Started here so the caller receives an already running measurement.
            handle.Start();
            return handle;
        }

        /// <summary>
        ///     Adds the <paramref name="logger" /> to the composite logger
        /// </summary>
        /// <param name="compositeLogger">To be modified logger</param>
        /// <param name="logger">To be added logger instance</param>
        /// <returns>Returns the <paramref name="compositeLogger" /> reference</returns>
        public static CompositeLogger With(this CompositeLogger compositeLogger, ILogger logger)
        {
            compositeLogger.AssertNotNull(nameof(compositeLogger));
            logger.AssertNotNull(nameof(logger));

            // Returns the same instance so calls can be chained.
            compositeLogger.Loggers.Add(logger);
            return compositeLogger;
        }

        #endregion
    }
}
