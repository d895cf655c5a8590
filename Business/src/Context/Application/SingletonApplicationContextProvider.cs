/*
 * Hands out one shared application context, created by the injected factory on the first request,
 * and forwards project archiving to it. The Lazy wrapper uses its default thread-safe mode, so the
 * factory and the debug log run at most once, even with concurrent callers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Service.Project;
using Business.Service.Project;
using Common.Contract.Logger;
using Common.Extension;
using ICSharpCode.SharpZipLib.Zip;

namespace Business.Context.Application
{
    internal class SingletonApplicationContextProvider : IApplicationContextProvider, IProjectComponentArchiver
    {
        private readonly Lazy<IApplicationContext> _applicationContext;
        private readonly ILogger _logger;
        private readonly Func<IApplicationContext> _applicationContextFactory;

        public SingletonApplicationContextProvider(
            ILogger logger,
            Func<IApplicationContext> applicationContextFactory)
        {
            logger.AssertNotNull(nameof(logger));
            applicationContextFactory.AssertNotNull(nameof(applicationContextFactory));

            _logger = logger;
            _applicationContextFactory = applicationContextFactory;

            _applicationContext = new Lazy<IApplicationContext> (() =>
            {
                _logger.Debug("Application context created");
                return _applicationContextFactory();
            });
        }

        public IApplicationContext GetApplicationContext()
        {
            return _applicationContext.Value;
        }

        public Task ArchiveProjectComponentsAsync(
            IProjectContext projectContext,
            ZipOutputStream zipOutputStream,
            ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized,
            CancellationToken? cancellationToken = null)
        {
            // Asking for the context here creates it if it has not been requested yet.
            var applicationContext = GetApplicationContext();

            // Archiving works only when the factory produced a context that also implements the
            // archiver interface; otherwise a general Exception is thrown instead of skipping the
            // step.
            if (!(applicationContext is IProjectComponentArchiver projectComponentArchiver))
            {
                throw new Exception("Managed app context does not implement IProjectComponentArchiver");
            }

            // The caller's arguments, including the optional cancellation token, are passed
            // through unchanged.
            return projectComponentArchiver.ArchiveProjectComponentsAsync(
                projectContext,
                zipOutputStream,
                resourceArchiveType,
                cancellationToken);
        }
    }
}
