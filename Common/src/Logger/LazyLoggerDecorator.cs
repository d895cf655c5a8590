/*
 * Delays creating a logger until it is first used to log, and calls the factory with the given
 * name at that point. Until then, the name and level are answered by the decorator itself. A level
 * set beforehand is applied to the logger when it is created.
 */
using System;
using Common.Contract.Logger;

namespace Common.Logger
{
    public class LazyLoggerDecorator : ILogger
    {
        private readonly string _name;
        /// <summary>
        /// Lazy's default thread-safe mode runs the factory only once, even if several threads log
        /// at the same time.
        /// </summary>
        private Lazy<ILogger> _lazyLogger;
        private LogLevel? _logLevel;

        public LazyLoggerDecorator(string name, Func<string, ILogger> loggerFactory)
        {
            _lazyLogger = new Lazy<ILogger>(() => loggerFactory?.Invoke(name));
            _name = name;
        }

        public LogLevel LogLevel
        {
            get
            {
                if (_lazyLogger.IsValueCreated)
                {
                    return _lazyLogger.Value.LogLevel;
                }
                else
                {
                    // Debug is reported when no level has been set and the logger does not exist
                    // yet.
                    return _logLevel ?? LogLevel.Debug;
                }
            }
            set
            {
                _logLevel = value;
                // Before the logger exists, the level is only stored; GetOrInstantiateLogger
                // applies it later.
                if (_lazyLogger.IsValueCreated)
                {
                    _lazyLogger.Value.LogLevel = _logLevel.Value;
                }
            }
        }

        public string Name
        {
            get
            {
                if (_lazyLogger.IsValueCreated)
                {
                    return _lazyLogger.Value.Name;
                }
                else
                {
                    return _name;
                }
            }
        }

        public void Debug(string log)
        {
            GetOrInstantiateLogger().Debug(log);
        }

        public void Dispose()
        {
            // Disposing never forces the logger to be created.
            if (_lazyLogger.IsValueCreated)
            {
                _lazyLogger.Value.Dispose();
            }
        }

        public void Error(string log)
        {
            GetOrInstantiateLogger().Error(log);
        }

        public void Fatal(string log)
        {
            GetOrInstantiateLogger().Fatal(log);
        }

        public void Info(string log)
        {
            GetOrInstantiateLogger().Info(log);
        }

        public void Log(LogLevel logLevel, string log)
        {
            GetOrInstantiateLogger().Log(logLevel, log);
        }

        public void Trace(string log)
        {
            GetOrInstantiateLogger().Trace(log);
        }

        public void Warn(string log)
        {
            GetOrInstantiateLogger().Warn(log);
        }

        private ILogger GetOrInstantiateLogger()
        {
            // This is read before Value, because reading Value creates the logger and makes
            // IsValueCreated true.
            var requiresLogLevelInitialisation = !_lazyLogger.IsValueCreated;
            var logger = _lazyLogger.Value;

            // The stored level is applied only on the call that created the logger; with no level
            // set, the logger keeps whatever level the factory gave it.
            if (requiresLogLevelInitialisation && _logLevel.HasValue)
            {
                logger.LogLevel = _logLevel.Value;
            }

            return logger;
        }
    }
}
