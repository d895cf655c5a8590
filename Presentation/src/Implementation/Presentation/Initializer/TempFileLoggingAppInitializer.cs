/*
 * Logs the number of temporary files on a fixed timer, with the log level rising as the count
 * grows. The interval comes from IConstantProvider, and disposing the returned subscription stops
 * the timer.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Provider;
using ApplicationService.Contract.File;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class TempFileLoggingAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IConstantProvider _constantProvider;
        private readonly IFileService _fileService;

        public TempFileLoggingAppInitializer(
            ILogger logger,
            IConstantProvider constantProvider,
            IFileService fileService)
        {
            logger.AssertNotNull(nameof(logger));
            constantProvider.AssertNotNull(nameof(constantProvider));
            fileService.AssertNotNull(nameof(fileService));

            _logger = logger;
            _constantProvider = constantProvider;
            _fileService = fileService;
        }

        public IDisposable Init()
        {
            // Interval fires its first tick one full interval after Init, not at once.
            return Observable.Interval(_constantProvider.TempFileMonitoringProbingInterval)
                .Subscribe(_ =>
                {
                    try
                    {
                        var nbFiles = _fileService.GetAllTempFiles().Count();
                        // Bands by count: 5 files logs at Debug, 10 to 149 logs at Info, and 150
                        // or more logs at Fatal.
                        var level =
                            nbFiles < 10 ? LogLevel.Debug :
                            nbFiles < 150 ? LogLevel.Info :
                            LogLevel.Fatal;
                        _logger.Log(level, $"Temp file info: [Count: {nbFiles}]");
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is logged, and the timer keeps running after
                        // a failed tick.
                        _logger.Error(ex.Message);
                    }
                });
        }
    }
}
