/*
 * Supplies the repository-specific behaviour for the generic document view model. It decides which
 * actions a document offers from the live status that the document manager reports. After a delete
 * or a download it only writes a trace entry. Selecting a document records a user event and opens
 * a modal preview, which gets the file's content through a deferred call to the document manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;

using Common.Contract.Logger;
using Common.Extension;

using Presentation.Contract.EventTracking;

using ApplicationService.Contract.Navigation;

using Presentation.Resources.i18n;

using Presentation.ViewModel.Document;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.DocumentRepository;

namespace Presentation.Implementation.Presentation.ViewModel.DocumentRepository {
    public class DocumentRepositoryDocumentViewModelDelegate : IDocumentViewModelDelegate<IDocumentFromRepository> {

        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly INavigationService _navigationService;

        private readonly IDocumentManager<IDocumentFromRepository> _documentManager;

        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;

        public DocumentRepositoryDocumentViewModelDelegate(ILogger logger,
                                                           IEventTracker eventTracker,
                                                           INavigationService navigationService,
                                                           IDocumentManager<IDocumentFromRepository> documentManager,
                                                           Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory) {

            logger.AssertNotNull(nameof(logger));
            eventTracker.AssertNotNull(nameof(eventTracker));
            navigationService.AssertNotNull(nameof(navigationService));
            documentManager.AssertNotNull(nameof(documentManager));
            documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));

            _logger = logger;
            _eventTracker = eventTracker;
            _navigationService = navigationService;

            _documentManager = documentManager;

            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;
        }

        /// <summary>
        /// Each status emission produces a fresh list, so the offered actions follow every status
        /// change. Actions appear in the order of the checks below. For a file: Downloaded gives
        /// [DeleteLocally, Select], Outdated gives [DeleteLocally, DownloadLatestRevision, Select],
        /// and NotDownloaded gives [Download].
        /// </summary>
        public IObservable<IEnumerable<DocumentAction>> GetAvailableActions(IDocumentFromRepository document) =>
            _documentManager.GetDocumentStatus(document).Select(s => {
                var res = new List<DocumentAction>();

                // Folders never get DeleteLocally, whatever status is reported for them.
                if ((s == DocumentStatus.Downloaded || s == DocumentStatus.Outdated) && !document.IsFolder) {
                    res.Add(DocumentAction.DeleteLocally);
                }

                // This check does not look at IsFolder, so a folder reported as NotDownloaded gets
                // Download and then Select.
                if (s == DocumentStatus.NotDownloaded) {
                    res.Add(DocumentAction.Download);
                }

                // An outdated cached copy offers fetching the latest revision, and stays selectable,
                // so it gets both Select and DownloadLatestRevision.
                if (s == DocumentStatus.Outdated) {
                    res.Add(DocumentAction.DownloadLatestRevision);
                }

                // A document not cached is not selectable; only Download is offered for it. A folder
                // has no cache status and is selected to be opened.
                if (s == DocumentStatus.Downloaded || s == DocumentStatus.Outdated || document.IsFolder) {
                    res.Add(DocumentAction.Select);
                }

                return res;
            });

        /// <summary>
        /// Only traces the document; the returned task is already completed, so nothing else runs
        /// after a local delete.
        /// </summary>
        public Task OnDocumentDeletedAsync(IDocumentFromRepository document) {
            _logger.Trace($"OnDocumentDeleted {document}");

            return Task.CompletedTask;
        }

        /// <summary>
        /// Like the delete callback, this only traces and returns a completed task.
        /// </summary>
        public Task OnDocumentDownloadedAsync(IDocumentFromRepository document) {
            _logger.Trace($"OnDocumentDownloaded {document}");

            return Task.CompletedTask;
        }

        public Task OnDocumentSelectedAsync(IDocumentFromRepository document) {
            _eventTracker.UserEvent($"Open document {document}");
            // Only the last segment of Path is used as the preview's name; for example,
            // "a/b/report.pdf" gives "report.pdf".
            var documentName = System.IO.Path.GetFileName(document.Path);
            // The stream is requested through a lambda, so GetDocumentStreamAsync runs only when
            // the preview invokes it, not when the document is selected.
            return _navigationService.PresentModalAsync(() => _documentPreviewViewModelFactory(
                global::Presentation.ViewModel.DocumentPreview.DocumentPreviewViewModel.Options.From(documentName, document.FileFormat,
                                                                                             ()=> _documentManager.GetDocumentStreamAsync(document))));
        }
    }
}
