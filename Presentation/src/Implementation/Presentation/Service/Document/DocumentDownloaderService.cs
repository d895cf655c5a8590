/*
 * Downloads documents for offline use, guiding the user through dialogs and a modal progress view.
 * Repository documents may include folders, and the user is asked whether to replace them with
 * their child documents. Both public entry points then feed the shared generic method, each with
 * its own document manager. That method drops documents that need no download, checks
 * connectivity, presents a progress modal backed by the nested delegate, runs the download,
 * reports the outcome and pops the modal. The nested delegate owns the cancellation source and the
 * Rx subjects the progress view observes, and collects per-document failures so that one failing
 * document does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Connectivity;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Document;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Dialog;

namespace Presentation.Implementation.Presentation.Service.Document
{
    /// <summary>
    /// Implements the downloader contract twice, once per document type; the two entry points
    /// differ only in how folders are handled and which manager is passed on.
    /// </summary>
    public class DocumentDownloaderService : IDocumentDownloaderService<IDocumentFromRepository>,
        IDocumentDownloaderService<ILinkedDocument>
    {
        private readonly ILogger _logger;
        private readonly IErrorTracker _errorTracker;
        private readonly IDocumentRepositoryService _documentRepositoryService;
        private readonly IConnectivityService _connectivityService;
        private readonly IDocumentManager<IDocumentFromRepository> _documentFromRepositoryManager;
        private readonly IDocumentManager<ILinkedDocument> _linkedDocumentManager;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Called once per download run to build the progress dialog view model around that run's
        /// delegate.
        /// </summary>
        private readonly Func<IDialogProgressViewModelDelegate, DialogProgressViewModel> _dialogProgressViewModelFactory;

        public DocumentDownloaderService(ILogger logger, IErrorTracker errorTracker,
            IDocumentRepositoryService documentRepositoryService, IConnectivityService connectivityService,
            IDocumentManager<IDocumentFromRepository> documentFromRepositoryManager,
            IDocumentManager<ILinkedDocument> linkedDocumentManager, IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory, ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            INavigationService navigationService,
            Func<IDialogProgressViewModelDelegate, DialogProgressViewModel> dialogProgressViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            errorTracker.AssertNotNull(nameof(errorTracker));
            documentRepositoryService.AssertNotNull(nameof(documentRepositoryService));
            connectivityService.AssertNotNull(nameof(connectivityService));
            documentFromRepositoryManager.AssertNotNull(nameof(documentFromRepositoryManager));
            linkedDocumentManager.AssertNotNull(nameof(linkedDocumentManager));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            navigationService.AssertNotNull(nameof(navigationService));
            dialogProgressViewModelFactory.AssertNotNull(nameof(dialogProgressViewModelFactory));

            _logger = logger;
            _errorTracker = errorTracker;
            _documentRepositoryService = documentRepositoryService;
            _connectivityService = connectivityService;
            _documentFromRepositoryManager = documentFromRepositoryManager;
            _linkedDocumentManager = linkedDocumentManager;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _navigationService = navigationService;
            _dialogProgressViewModelFactory = dialogProgressViewModelFactory;
        }

        /// <summary>
        /// Folders are either replaced by their non-folder children or dropped. For example,
        /// selecting folder F and file A downloads only A on "no", and A plus the files returned
        /// for F on "yes".
        /// </summary>
        public async Task DownloadDocumentsAsync(params IDocumentFromRepository[] documents)
        {
            var shouldDownloadChildDocuments = false;
            // The question is asked only when at least one folder is selected; otherwise the flag
            // stays false, which loses nothing because the else branch keeps every non-folder
            // document.
            if (documents.Any(d => d.IsFolder))
            {
                var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder()
                {
                    Title = Strings.DocumentDownloaderServiceRecursiveDownloadDialogTitle,
                    Message = Strings.DocumentDownloaderServiceRecursiveDownloadDialogMessage,
                    Type = DialogConfiguration.DialogType.OptionPicker,
                    IsDismissable = false,
                    Buttons = new List<DialogButton>()
                    {
                        new DialogButton("yes")
                        {
                            Title = Strings.DocumentDownloaderServiceRecursiveDownloadPositiveButtonTitle,
                            Style = DialogButton.DialogButtonStyle.Normal,
                        },

                        new DialogButton("no")
                        {
                            Title = Strings.DocumentDownloaderServiceRecursiveDownloadNegativeButtonTitle,
                            Style = DialogButton.DialogButtonStyle.Normal,
                        }
                    }
                }.Build());

                // Only the button with id "yes" enables expansion; a result with no clicked button
                // counts as "no".
                shouldDownloadChildDocuments = dialogResult.ButtonClicked?.Id == "yes";
            }

            var allDocuments = new List<IDocumentFromRepository>();

            if (shouldDownloadChildDocuments)
            {
                foreach (var document in documents)
                {
                    if (document.IsFolder)
                    {
                        // Child documents are fetched and awaited one folder at a time, and any
                        // folders among them are filtered out so that only files reach the
                        // download.
                        var childDocuments = await _documentRepositoryService.GetChildDocumentsAsync(document, false, true);

                        allDocuments.AddRange(childDocuments
                            .Where(d => !d.IsFolder));
                    }
                    else
                    {
                        // Plain documents keep their place in the list between the expanded folder
                        // contents.
                        allDocuments.Add(document);
                    }
                }
            }
            else
            {
                // Without expansion, folders are discarded. If only folders were selected, the
                // list is empty and the generic method shows the "no document to download"
                // snackbar.
                allDocuments.AddRange(documents
                        .Where(d => !d.IsFolder));
            }

            await DownloadDocumentsAsync(allDocuments, _documentFromRepositoryManager);
        }

        /// <summary>
        /// Linked documents have no folder handling and go straight to the shared pipeline.
        /// </summary>
        public Task DownloadDocumentsAsync(params ILinkedDocument[] documents)
        {
            return DownloadDocumentsAsync(documents, _linkedDocumentManager);
        }

        /// <summary>
        /// The steps run in a fixed order: empty check, connectivity check, status filter, modal,
        /// download, modal pop. Only the connectivity refusal throws to the caller; the other exits
        /// return normally.
        /// </summary>
        public async Task DownloadDocumentsAsync<TDocument>(IList<TDocument> documents, IDocumentManager<TDocument> documentManager)
            where TDocument : global::Business.Contract.Model.Document.IDocument
        {
            // An empty list returns early with an info snackbar, before any connectivity dialog is
            // shown.
            if (!documents.Any())
            {
                _logger.Info("No document to download");

                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory
                    .CreateInfoSnackbarMessage(Strings.DocumentDownloaderServiceNoDocumentToDownloadMessage));

                return;
            }

            // A refusal or missing connection reaches the caller as TaskCanceledException, after
            // the check has already shown its dialog.
            if (!await CheckIfShouldDownloadsync())
            {
                throw new TaskCanceledException();
            }

            var documentsToDownload = documents.Where(d =>
            {
                // Each document's status is read by taking the first value of its status
                // observable and blocking until it arrives; ToList makes this run exactly once per
                // document.
                var documentStatus = documentManager.GetDocumentStatus(d).FirstAsync().GetAwaiter().GetResult();

                // Downloaded and NoLatestRevision documents are skipped; any other status, such as
                // NotDownloaded or Outdated, is downloaded.
                switch (documentStatus)
                {
                    case DocumentStatus.Downloaded:
                        return false;
                    case DocumentStatus.NoLatestRevision:
                        return false;
                    default:
                        return true;
                }
            }).ToList();

            // When everything was filtered out, the user gets a success message rather than an
            // info message, because nothing is missing locally.
            if (!documentsToDownload.Any())
            {
                _logger.Info("All documents are already downloaded");

                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory
                    .CreateSuccessSnackbarMessage(Strings.DocumentDownloaderServiceAllDocumentsAreAlreadyDownloadedMessage));

                return;
            }

            var documentDownloadDialogProgressViewModelDelegate
                = new DocumentDownloadDialogProgressViewModelDelegate<TDocument>(documentManager, documentsToDownload);

            // The modal is presented and awaited before DownloadAsync emits anything, since plain
            // subjects do not replay values sent before a subscriber attaches.
            var dialogViewModel = _dialogProgressViewModelFactory(documentDownloadDialogProgressViewModelDelegate);
            await _navigationService.PresentModalAsync(dialogViewModel);

            try
            {
                // The success snackbar appears only when DownloadAsync finishes without throwing,
                // which requires every document to succeed.
                await documentDownloadDialogProgressViewModelDelegate.DownloadAsync();
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory
                    .CreateSuccessSnackbarMessage(Strings.DocumentDownloaderServiceAllDocumentsAreNowDownloadedMessage));
            }
            catch (Exception e)
            {
                // Cancellation from the progress dialog is swallowed silently. Any other
                // exception, including the AggregateException of collected per-document failures,
                // is tracked and shown.
                if (e is OperationCanceledException == false)
                {
                    // The short message depends on connectivity at the moment of failure; Unknown
                    // and any unlisted value map to a null message.
                    var shortMessage = _connectivityService.CurrentNetworkAccess switch
                    {
                        NetworkAccess.ConstrainedInternet => Strings.DocumentDownloadFailureGeneralToastMessage,
                        NetworkAccess.Internet => Strings.DocumentDownloadFailureGeneralToastMessage,
                        NetworkAccess.None => Strings.DocumentDownloadFailureNoInternetToastMessage,
                        NetworkAccess.Local => Strings.DocumentDownloadFailureNoInternetToastMessage,
                        _ => (string?) null
                    };

                    _errorTracker.NotifyAndTrackError(e, null, null, shortMessage);
                }
            }

            // Reached after success and after any caught failure alike, because the catch swallows
            // every exception, so the modal is dismissed in both cases.
            await _navigationService.PopNavigationStackAsync(dialogViewModel, false);
        }

        /// <summary>
        /// Returns true for full Internet, or for constrained Internet once the user confirms with
        /// "ok". Unknown, None and Local show an acknowledgment dialog and return false; a value
        /// not listed returns false without a dialog.
        /// </summary>
        private async Task<bool> CheckIfShouldDownloadsync()
        {
            var shouldDownload = false;

            switch (_connectivityService.CurrentNetworkAccess)
            {
                case NetworkAccess.Internet:
                    shouldDownload = true;
                    break;
                case NetworkAccess.ConstrainedInternet:
                    {
                        var dialogResult = await _dialogService
                            .ShowAsync(_dialogConfigurationFactory
                                .CreateConfirmationDialog(Strings.DocumentDownloadInternetAccessConstrainedDialogTitle,
                                    Strings.DocumentDownloadInternetAccessConstrainedDialogMessage));

                        // Any button other than "ok", or no button at all, declines the download.
                        shouldDownload = dialogResult.ButtonClicked?.Id == "ok";

                        break;
                    }
                case NetworkAccess.Unknown:
                case NetworkAccess.None:
                case NetworkAccess.Local:
                    await _dialogService
                        .ShowAsync(_dialogConfigurationFactory
                            .CreateAcknowledgmentDialog(Strings.DocumentDownloadNoInternetDialogTitle,
                                Strings.DocumentDownloadNoInternetDialogMessage));

                    shouldDownload = false;
                    break;
            }

            return shouldDownload;
        }

        /// <summary>
        /// Holds the state of one download run. The progress view model reads the title, message
        /// and progress streams and calls Cancel, while the service awaits DownloadAsync.
        /// </summary>
        private class
            DocumentDownloadDialogProgressViewModelDelegate<TDocument> : IDialogProgressViewModelDelegate
            where TDocument : global::Business.Contract.Model.Document.IDocument
        {
            private readonly IDocumentManager<TDocument> _documentManager;
            private readonly IList<TDocument> _documents;
            /// <summary>
            /// These are plain subjects, so a subscriber sees only values emitted after it
            /// subscribes, with no initial value.
            /// </summary>
            private readonly ISubject<string> _titleSubject;
            private readonly ISubject<string> _messageSubject;
            private readonly ISubject<double?> _progressSubject;
            /// <summary>
            /// Shared by Cancel, called from the view, and DownloadAsync, which passes the token to
            /// the manager and checks it between documents.
            /// </summary>
            private readonly CancellationTokenSource _cancellationTokenSource;

            public DocumentDownloadDialogProgressViewModelDelegate(IDocumentManager<TDocument> documentManager,
                IList<TDocument> documents)
            {
                _documentManager = documentManager;
                _documents = documents;
                _titleSubject = new Subject<string>();
                _messageSubject = new Subject<string>();
                _progressSubject = new Subject<double?>();
                _cancellationTokenSource = new CancellationTokenSource();
            }

            /// <summary>
            /// Cancel signals the token and changes the title at once. The running download stops
            /// at the next check between documents, or earlier if the manager honours the token.
            /// </summary>
            public void Cancel()
            {
                _cancellationTokenSource.Cancel();
                _titleSubject.OnNext(Strings.DocumentDownloaderServiceCancellingDownloadDialogTitle);
            }

            public IObservable<bool> ObserveCanCancel()
            {
                // Cancelling is allowed for the whole run.
                return Observable.Return(true);
            }

            public IObservable<string> ObserveMessage()
            {
                return _messageSubject;
            }

            public IObservable<double?> ObserveProgress()
            {
                return _progressSubject;
            }

            public IObservable<string> ObserveTitle()
            {
                return _titleSubject;
            }

            /// <summary>
            /// Documents are downloaded strictly one after another. Progress and the message are
            /// updated before each document starts, not after it finishes.
            /// </summary>
            public async Task DownloadAsync()
            {
                var ct = _cancellationTokenSource.Token;

                _titleSubject.OnNext(string.Format(Strings.DocumentDownloaderServiceDocumentDownloadDialogTitle,
                    _documents.Count));

                var exceptions = new List<Exception>();
                var downloadedDocument = 0;

                foreach (var document in _documents)
                {
                    // A cancel requested between documents stops the loop before the next download
                    // is started.
                    ct.ThrowIfCancellationRequested();

                    // Progress is the number of successful downloads divided by the total. For
                    // example, with 4 documents and 2 done, progress is 0.5 and the message shows
                    // 3 of 4. A failed document does not raise the counter.
                    _progressSubject.OnNext(downloadedDocument / (double) _documents.Count);
                    _messageSubject.OnNext(string.Format(Strings.DocumentDownloaderServiceDocumentDownloadDialogMessage,
                        downloadedDocument + 1,
                        _documents.Count));

                    // The handle is obtained outside the try, so an exception thrown while
                    // starting a download ends the loop instead of being collected.
                    var downloadHandle = await _documentManager.DownloadAsync(document, ct);

                    try
                    {
                        await downloadHandle.Task;
                        downloadedDocument++;
                    }
                    catch (OperationCanceledException e)
                    {
                        // Cancellation is rethrown so the loop stops and the service treats it as
                        // a user cancel.
                        throw e;
                    }
                    catch (Exception e)
                    {
                        // Other failures are collected and the loop moves on to the next document.
                        exceptions.Add(e);
                    }
                }

                if (exceptions.Any())
                {
                    // Collected failures are thrown together once every document has been
                    // attempted.
                    throw new AggregateException(exceptions);
                }
            }
        }
    }
}
