/*
 * Supplies a logger to a composite logger, obtained by calling the injected factory with the name
 * "console".
 */
using System;
using Common.Extension;
using Common.Contract.Logger;
using Common.Logger;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.Logger
{
	internal class ConsoleLoggerCompositeLoggerProvider : ICompositeLoggerProvider
	{
        private readonly Func<string, ConsoleLogger> _loggerFactory;

        public ConsoleLoggerCompositeLoggerProvider(Func<string, ConsoleLogger> loggerFactory)
        {
            loggerFactory.AssertNotNull(nameof(loggerFactory));

            _loggerFactory = loggerFactory;
        }
        
        public ILogger GetLogger()
        {
            var logger = _loggerFactory("console");
            
            // The level is forced to Error on every call, overriding whatever level the factory
            // returned it with. If the factory hands back a shared instance, that instance changes
            // too.
            logger.LogLevel = LogLevel.Error;
            
            return logger;
        }
    }
}
