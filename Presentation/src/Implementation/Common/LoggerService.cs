/*
 * Hands out loggers from an injected factory, naming each one by the runtime type name of an
 * instance or by an explicit name.
 */
using Common.Contract.Logger;

namespace Presentation.Implementation.Common
{
    internal class LoggerService : ILoggerService
    {
        public delegate ILogger LoggerFactory(string? name);

        private readonly LoggerFactory _loggerFactory;

        public LoggerService(LoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
        }

        public ILogger GetLogger<T>(T? instance) where T : class
        {
            // A null instance passes a null name to the factory.
            return GetLogger(instance?.GetType().Name);
        }

        public ILogger GetLogger(string? name)
        {
            return _loggerFactory(name);
        }
    }
}
