/*
 * Supplies a logger to a composite logger, obtained by calling the injected factory with the name
 * "file", with its level set to Error.
 */
using System;
using Common.Extension;
using Common.Contract.Logger;
using Presentation.Contract.Provider;
using Presentation.Implementation.Common;

namespace Presentation.Implementation.Presentation.Provider.Logger
{
	internal class FileLoggerCompositeLoggerProvider : ICompositeLoggerProvider
	{
        private readonly Func<string, FileLogger> _loggerFactory;

        public FileLoggerCompositeLoggerProvider(Func<string, FileLogger> loggerFactory)
        {
            loggerFactory.AssertNotNull(nameof(loggerFactory));
            
            _loggerFactory = loggerFactory;
        }
        
        public ILogger GetLogger()
        {
            var logger = _loggerFactory("file");
            
            // This is set after the factory call on each request, so it replaces any level the
            // factory assigned.
            logger.LogLevel = LogLevel.Error;
            
            return logger;
        }
	}
}
