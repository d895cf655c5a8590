/*
 * Handles document-level behaviour for linked documents in a link field. It derives the actions a
 * user may take from the document manager's status stream, and it only logs the deletion and
 * download callbacks. When a document is selected, it opens a modal preview. The preview gets a
 * title, the file format and a delegate that loads the document stream from the same document
 * manager.
 */
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.Document;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.DocumentPreview;
using System;
using System.Collections.Generic;
using Presentation.Contract;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.ViewEdit
{
    public class LinkedDocumentDocumentViewModelDelegate : IDocumentViewModelDelegate<ILinkedDocument>
    {
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly INavigationService _navigationService;
        private readonly IDocumentManager<ILinkedDocument> _documentManager;
        /// <summary>
        /// Builds the preview view model from its options; it is called only inside the navigation
        /// callback in OnDocumentSelectedAsync.
        /// </summary>
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;

        public LinkedDocumentDocumentViewModelDelegate(
            ILogger logger,
            IEventTracker eventTracker,
            INavigationService navigationService,
            IDocumentManager<ILinkedDocument> documentManager,
            Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory)
        {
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

        public IObservable<IEnumerable<DocumentAction>> GetAvailableActions(ILinkedDocument document)
        {
            // Each status the manager emits is mapped to a new action list, so subscribers get an
            // updated set of actions whenever the status changes.
            return _documentManager.GetDocumentStatus(document).Select(
                s =>
                {
                    var availableActions = new List<DocumentAction>();

                    // Local deletion is offered only for a copy on the device (outdated or
                    // downloaded) whose document still exists on the server; a local copy with no
                    // server counterpart gets no DeleteLocally action.
                    if ((s == DocumentStatus.Outdated || s == DocumentStatus.Downloaded)
                        && document.ExistsOnServer)
                    {
                        availableActions.Add(DocumentAction.DeleteLocally);
                    }

                    if (s == DocumentStatus.NotDownloaded)
                    {
                        availableActions.Add(DocumentAction.Download);
                    }

                    if (s == DocumentStatus.Outdated)
                    {
                        availableActions.Add(DocumentAction.DownloadLatestRevision);
                    }

                    // Example: an Outdated document that exists on the server yields
                    // DeleteLocally, DownloadLatestRevision and Select, in that order; a
                    // NotDownloaded one yields only Download; any other status yields an empty
                    // list.
                    if (s == DocumentStatus.Outdated || s == DocumentStatus.Downloaded)
                    {
                        availableActions.Add(DocumentAction.Select);
                    }

                    return availableActions;
                }
            );
        }

        /// <summary>
        /// Deletion needs nothing beyond a trace entry here, so an already completed task is
        /// returned.
        /// </summary>
        public Task OnDocumentDeletedAsync(ILinkedDocument document)
        {
            _logger.Trace($"OnDocumentDeleted {document}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Likewise, a download is only traced; no action list is refreshed here.
        /// </summary>
        public Task OnDocumentDownloadedAsync(ILinkedDocument document)
        {
            _logger.Trace($"OnDocumentDownloaded {document}");
            return Task.CompletedTask;
        }

        public Task OnDocumentSelectedAsync(ILinkedDocument document)
        {
            _eventTracker.UserEvent($"Open document {document}");
            // Path.GetFileName drops any directory part of the stored name, so a name such as
            // "a/b/report.pdf" becomes the title "report.pdf".
            var documentName = Path.GetFileName(document.Name);
            // The view model is created inside a callback passed to the navigation service, and
            // its content is a loader delegate, so the document stream is requested only when the
            // preview invokes that delegate.
            return _navigationService.PresentModalAsync<DocumentPreviewViewModel>(() =>
                _documentPreviewViewModelFactory(
                    DocumentPreviewViewModel.Options.From(
                        title: documentName,
                        fileFormatType: document.FileFormat, 
                        asyncDocumentLoader: () => _documentManager.GetDocumentStreamAsync(document)
                    )
                ));
        }
    }
}
