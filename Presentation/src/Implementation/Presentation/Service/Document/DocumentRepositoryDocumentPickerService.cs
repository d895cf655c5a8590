/*
 * Lets the user pick one document from the repository browser and returns it as a task.
 * PickDocumentAsync presents the repository view model modally, with a delegate that decides which
 * actions each document offers. Selecting a non-folder document stores it and pops the modal. A
 * one-shot subscription to navigation events then completes the task when a repository view model
 * is popped: with the stored document, or as canceled if none was chosen.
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
using ApplicationService.Contract.Navigation;
using Presentation.Contract.Service.Document;
using Presentation.ViewModel.Document;
using Presentation.ViewModel.DocumentRepository;

namespace Presentation.Implementation.Presentation.Service.Document
{
    public partial class DocumentRepositoryDocumentPickerService : IDocumentRepositoryDocumentPickerService
    {
        private readonly ILogger _logger;
        private readonly IDocumentManager<IDocumentFromRepository> _documentManager;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Factory that builds the repository view model around the picker delegate.
        /// </summary>
        private readonly Func<IDocumentViewModelDelegate<IDocumentFromRepository>, DocumentRepositoryViewModel> _documentRepositoryViewModel;

        public DocumentRepositoryDocumentPickerService(ILogger logger,
            IDocumentManager<IDocumentFromRepository> documentManager,
            INavigationService navigationService,
            Func<IDocumentViewModelDelegate<IDocumentFromRepository>,
                DocumentRepositoryViewModel> documentRepositoryViewModel)
        {
            logger.AssertNotNull(nameof(logger));
            documentManager.AssertNotNull(nameof(documentManager));
            navigationService.AssertNotNull(nameof(navigationService));
            documentRepositoryViewModel.AssertNotNull(nameof(documentRepositoryViewModel));

            _logger = logger;
            _documentManager = documentManager;
            _navigationService = navigationService;
            _documentRepositoryViewModel = documentRepositoryViewModel;
        }

        /// <summary>
        /// The returned task completes only through the navigation subscription, never directly
        /// from the selection callback.
        /// </summary>
        public Task<IDocumentFromRepository?> PickDocumentAsync()
        {
            var tcs = new TaskCompletionSource<IDocumentFromRepository?>();

            // Captured by both closures; it is set before the pop is requested, so the later
            // Popped event sees the selection.
            IDocumentFromRepository? selectedDocument = null;
            var documentViewModelDelegate = new DocumentViewModelDelegate(_logger,
                _documentManager,
                Observer.Create<IDocumentFromRepository?>(d =>
                {
                    selectedDocument = d;
                    // The pop is not awaited; completion is driven by the resulting navigation
                    // event.
                    _navigationService.PopNavigationStackAsync(false);
                }));

            // Declared before assignment so the subscribe callback can reference the handle and
            // dispose of its own subscription.
            IDisposable? navigationSubscriptionHandle = null;
            // Matches Popped events whose view model is still alive and is any
            // DocumentRepositoryViewModel, not only the one presented here; Take(1) stops after
            // the first match.
            navigationSubscriptionHandle = _navigationService
                .NavigationEvents
                .Where(e => e.NavigationAction == NavigationAction.Popped
                            && e.WeakNavigableViewModel.TryGetTarget(
                                out INavigableViewModel? navigableViewModel)
                            && navigableViewModel is DocumentRepositoryViewModel)
                .Take(1)
                .Subscribe(e =>
                {
                    if (selectedDocument != null)
                    {
                        tcs.TrySetResult(selectedDocument);
                    }
                    else
                    {
                        // Dismissing without a selection cancels the task, so awaiting it throws
                        // TaskCanceledException.
                        tcs.TrySetCanceled();
                    }

                    navigationSubscriptionHandle.Dispose();
                });
            // The subscription is in place before presenting, so the pop event cannot be missed;
            // the presentation itself is not awaited.
            _navigationService.PresentModalAsync(() => _documentRepositoryViewModel(documentViewModelDelegate));

            return tcs.Task;
        }

        /// <summary>
        /// Connects the repository view model to the picker: it computes per-document actions and
        /// forwards selections to the observer supplied by PickDocumentAsync.
        /// </summary>
        private class DocumentViewModelDelegate : IDocumentViewModelDelegate<IDocumentFromRepository>
        {
            private readonly ILogger _logger;
            private readonly IDocumentManager<IDocumentFromRepository> _documentManager;
            private readonly IObserver<IDocumentFromRepository?> _selectedDocumentObserver;

            public DocumentViewModelDelegate(ILogger logger, IDocumentManager<IDocumentFromRepository> documentManager,
                IObserver<IDocumentFromRepository?> selectedDocumentObserver)
            {
                logger.AssertNotNull(nameof(logger));
                documentManager.AssertNotNull(nameof(documentManager));
                selectedDocumentObserver.AssertNotNull(nameof(selectedDocumentObserver));

                _logger = logger;
                _documentManager = documentManager;
                _selectedDocumentObserver = selectedDocumentObserver;
            }

            /// <summary>
            /// Select is offered only for downloaded documents, whether or not they are on the
            /// latest revision, and for folders, which are opened; documents that are not downloaded get Download first.
            /// </summary>
            public IObservable<IEnumerable<DocumentAction>> GetAvailableActions(IDocumentFromRepository document)
            {
                // The action list is rebuilt on every status emission. Download actions come
                // before Select, so an Outdated document gets DownloadLatestRevision followed by
                // Select, and a non-folder document with NoLatestRevision gets an empty list.
                return _documentManager.GetDocumentStatus(document)
                    .Select(s =>
                    {
                        var actions = new List<DocumentAction>();
                        if (s == DocumentStatus.NotDownloaded)
                        {
                            actions.Add(DocumentAction.Download);
                        }

                        if (s == DocumentStatus.Outdated)
                        {
                            actions.Add(DocumentAction.DownloadLatestRevision);
                        }

                        if (s == DocumentStatus.Downloaded ||
                            s == DocumentStatus.Outdated || document.IsFolder)
                        {
                            actions.Add(DocumentAction.Select);
                        }

                        return actions;
                    });
            }

            /// <summary>
            /// Delete and download notifications are only logged; the picker does not change state
            /// for them.
            /// </summary>
            public Task OnDocumentDeletedAsync(IDocumentFromRepository document)
            {
                _logger.Trace($"OnDocumentDeleted {document}");
                return Task.CompletedTask;
            }

            public Task OnDocumentDownloadedAsync(IDocumentFromRepository document)
            {
                _logger.Trace($"OnDocumentDownloaded {document}");
                return Task.CompletedTask;
            }

            public Task OnDocumentSelectedAsync(IDocumentFromRepository document)
            {
                _logger.Trace($"OnDocumentSelectedAsync {document}");
                // Folders never reach the observer, so selecting one neither stores a result nor
                // pops the modal.
                if (!document.IsFolder)
                {
                    _selectedDocumentObserver.OnNext(document);
                }

                return Task.CompletedTask;
            }
        }
    }
}
