/*
 * Supplies a buffer logger to a composite logger by calling the injected factory with the name
 * "buffer".
 */
using System;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Implementation.Common;

namespace Presentation.Implementation.Presentation.Provider.Logger
{
	internal class BufferLoggerCompositeLoggerProvider : ICompositeLoggerProvider
	{
        private readonly Func<string, BufferLogger> _loggerFactory;

	    public BufferLoggerCompositeLoggerProvider(Func<string, BufferLogger> loggerFactory)
	    {
	        loggerFactory.AssertNotNull(nameof(loggerFactory));
	        
	        _loggerFactory = loggerFactory;
	    }
	    
	    public ILogger GetLogger()
	    {
	        // Each call invokes the factory anew and, unlike the console and file providers,
	        // leaves the log level as the factory set it.
	        return _loggerFactory("buffer");
	    }
    }
}
