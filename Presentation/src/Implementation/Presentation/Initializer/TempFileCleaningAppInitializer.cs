/*
 * Deletes every temporary file that IFileService reports, once, on a thread-pool task started by
 * Init. Init returns at once with Disposable.Empty, so there is nothing to cancel. Failures on
 * single files are collected and logged together as one AggregateException, while a failure to
 * list the files is caught and logged by the outer handler.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Provider;
using ApplicationService.Contract.File;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class TempFileCleaningAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IFileService _fileService;

        public TempFileCleaningAppInitializer(
            ILogger logger, 
            IFileService fileService)
        {
            logger.AssertNotNull(nameof(logger));
            fileService.AssertNotNull(nameof(fileService));

            _logger = logger;
            _fileService = fileService;
        }

        public IDisposable Init()
        {
            // Fire-and-forget, so app start does not wait for the deletion to finish.
            Task.Run(() =>
            {
                try
                {
                    // ToList takes one snapshot, so the count and the deletion loop work on the
                    // same files.
                    var files = _fileService.GetAllTempFiles().ToList();
                    var nbFiles = files.Count;

                    var level =
                        nbFiles < 10 ? LogLevel.Debug :
                        nbFiles < 150 ? LogLevel.Info :
                        LogLevel.Fatal;

                    var exs = new System.Collections.Generic.List<Exception>();

                    // Each delete has its own try, so one locked or missing file does not stop the
                    // rest.
                    foreach (var file in files)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch(Exception ex)
                        {
                            exs.Add(ex);
                        }
                    }

                    if (exs.Any())
                    {
                        _logger.Error(new AggregateException(exs));
                    }
                    else
                    {
                        // Reached only when every delete succeeded, so the count reported is the
                        // full snapshot size.
                        _logger.Info($"{nbFiles} temporary files have been purged");
                    }


                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }
            });
            
            return Disposable.Empty;
        }
    }
}
