/*
 * Presents one document to the UI as a reactive view model: its name, format, thumbnail loader,
 * download progress and message, plus commands to select, download, download the latest version,
 * cancel a download and delete the local copy. Most commands are enabled by the delegate's
 * available-actions stream, while cancel follows the manager's document status. A download goes
 * through DownloadDocumentAsync, which checks connectivity and may ask the user first, then stores
 * the returned handle in the isolation container. Subscriptions made on activation watch that
 * handle's statistics and result to drive the progress text, and clear the handle when it
 * finishes. Download failures are sent to DocumentDownloadErrorHandling, which logs them, drops
 * the handle and picks a toast message based on the network state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Connectivity;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.File;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Http.Contract;
using Common.IO;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Formatter.File;
using Presentation.Extension;
using Presentation.ViewModel.Document;
using Presentation.Resources.i18n;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Document
{
    public abstract partial class BaseDocumentViewModel<TDocument>
        : ActivableBaseViewModel where TDocument : class, IDocument
    {
        /// <summary>
        /// Status stream taken once from the manager in the constructor. It is shared by the cancel
        /// command's can-execute and by the activation-time thumbnail and handle subscriptions.
        /// </summary>
        private readonly IObservable<DocumentStatus> _documentStatusObservable;
        private readonly TDocument _document;
        /// <summary>
        /// Keeps the download handle and the downloaded flag as reactive properties so WhenAnyValue
        /// can observe them. Each instance creates its own in the constructor.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly IDocumentViewModelDelegate<TDocument> _documentViewModelDelegate;
        private readonly IDocumentManager<TDocument> _documentManager;
        private readonly ReactiveCommand<Unit, Unit> _selectCommand;
        private readonly ReactiveCommand<Unit, Unit> _downloadCommand;
        private readonly ReactiveCommand<Unit, Unit> _downloadLatestVersionCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelDownloadCommand;
        private readonly ReactiveCommand<Unit, Unit> _deleteDocumentLocallyCommand;
        private readonly IFileThumbnailService _fileThumbnailService;
        private readonly IFileSizeFormatter _fileSizeFormatter;
        private readonly ITimeFormatter _timeFormatter;
        private readonly IConnectivityService _connectivityService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly IDocumentService<TDocument> _documentService;
        [Reactive]
        public string Name { get; private set; }
        [Reactive]
        public FileFormatType DocumentFormat { get; private set; }
        [Reactive]
        public Func<Task<Stream>> AsyncImageThumbnailLoader { get;  private set;}
        [Reactive]
        public int? DownloadProgress { get; private set; }
        [Reactive]
        public string DownloadMessage { get; private set; }

        public ReactiveCommand<Unit, Unit> DownloadCommand => _downloadCommand;
        public ReactiveCommand<Unit, Unit> DownloadLatestVersionCommand => _downloadLatestVersionCommand;
        public ReactiveCommand<Unit, Unit> CancelDownloadCommand => _cancelDownloadCommand;
        public virtual ReactiveCommand<Unit, Unit> SelectCommand => _selectCommand;
        public virtual ReactiveCommand<Unit, Unit> DeleteLocallyCommand => _deleteDocumentLocallyCommand;
        protected IFileSizeFormatter FileSizeFormatter => _fileSizeFormatter;
        protected IDocumentManager<TDocument> DocumentManager => _documentManager;
        protected IDocumentService<TDocument> DocumentService => _documentService;
        internal TDocument Document => _document;
        internal PropertyIsolationContainer IsolationContainer => _propertyIsolationContainer;

        public BaseDocumentViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDocumentViewModelDelegate<TDocument> documentViewModelDelegate,
            IDocumentService<TDocument> documentService,
            IDocumentManager<TDocument> documentManager,
            IConnectivityService connectivityService,
            IFileSizeFormatter fileSizeFormatter,
            ITimeFormatter timeFormatter,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IFileThumbnailService fileThumbnailService,
            TDocument document)
            : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker)
        {
            // Only the dependencies this class uses directly are checked here; logger, scheduler
            // and trackers go to the base constructor as they are.
            documentViewModelDelegate.AssertNotNull(nameof(documentViewModelDelegate));
            documentService.AssertNotNull(nameof(documentService));
            documentManager.AssertNotNull(nameof(documentManager));
            connectivityService.AssertNotNull(nameof(connectivityService));
            fileSizeFormatter.AssertNotNull(nameof(fileSizeFormatter));
            timeFormatter.AssertNotNull(nameof(timeFormatter));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
            document.AssertNotNull(nameof(document));

            _documentViewModelDelegate = documentViewModelDelegate;
            _documentService           = documentService;
            _documentManager           = documentManager;
            _fileSizeFormatter         = fileSizeFormatter;
            _timeFormatter             = timeFormatter;
            _connectivityService       = connectivityService;
            _dialogService             = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _fileThumbnailService      = fileThumbnailService;
            _document                  = document;
            _propertyIsolationContainer = new PropertyIsolationContainer();

            _documentViewModelDelegate.GetAvailableActions(_document);
            _documentStatusObservable = _documentManager.GetDocumentStatus(_document);

            // One availability stream is reused by four commands. Each projects whether its own
            // action is in the set and observes on the main thread, so CanExecute changes are
            // raised there.
            var availableActionsObservable = _documentViewModelDelegate
                .GetAvailableActions(_document);
            _selectCommand = ReactiveCommand
                .CreateFromTask(() => _documentViewModelDelegate.OnDocumentSelectedAsync(_document),
                    availableActionsObservable
                        .Select(x => x.Contains(DocumentAction.Select))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);
            // The delegate is notified whenever DownloadDocumentAsync returns without throwing.
            // This includes the case where the user declined, or there was no connection and no
            // handle was created. A returned handle means the transfer was started, not that it
            // has finished.
            _downloadCommand = ReactiveCommand
                .CreateFromTask(async () =>
                    {
                        EventTracker.UserEvent($"Download document {_document}");
                        await DownloadDocumentAsync();
                        await _documentViewModelDelegate.OnDocumentDownloadedAsync(_document);
                    },
                    availableActionsObservable
                        .Select(x => x.Contains(DocumentAction.Download))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this, errorMessageProvider: DocumentDownloadErrorHandling);
            // Same flow as the plain download command, but it is enabled only when the delegate
            // offers DownloadLatestRevision.
            _downloadLatestVersionCommand = ReactiveCommand
                .CreateFromTask(async () =>
                    {
                        EventTracker.UserEvent($"Download latest version of document {_document}");
                        await DownloadDocumentAsync();
                        await _documentViewModelDelegate.OnDocumentDownloadedAsync(_document);
                    },
                    availableActionsObservable
                        .Select(x => x.Contains(DocumentAction.DownloadLatestRevision))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this, errorMessageProvider: DocumentDownloadErrorHandling);
            // Enabled only while the status is DownloadInProgress. The null-conditional covers the
            // time between that status arriving and the activation subscription storing the
            // manager's handle.
            _cancelDownloadCommand = ReactiveCommand
                .Create(() =>
                    {
                        EventTracker.UserEvent($"Cancel download of document {_document}");
                        _propertyIsolationContainer.DocumentDownloadHandle?.Cancel();
                    },
                    _documentStatusObservable
                        .Select(s => s == DocumentStatus.DownloadInProgress)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler));
            // If DeleteManagedDocument throws, the delegate is not told about a deletion.
            // HandleException then deals with the error.
            _deleteDocumentLocallyCommand = ReactiveCommand
                .CreateFromTask(async () =>
                    {
                        EventTracker.UserEvent($"Delete downloaded document {_document}");
                        await _documentManager
                            .DeleteManagedDocument(_document);
                        await _documentViewModelDelegate.OnDocumentDeletedAsync(_document);
                    },
                    availableActionsObservable
                        .Select(x => x.Contains(DocumentAction.DeleteLocally))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);
        }

        /// <summary>
        /// Every subscription made here is added to the activation's disposables, so it lives only
        /// while the view model is active.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            this
                .WhenAnyValue(x => x._document.Name)
                .BindTo(this, t => t.Name, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
            this
                .WhenAnyValue(x => x._document.FileFormat)
                .BindTo(this, t => t.DocumentFormat, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
            // Checking that AsyncImageThumbnailLoader is null means repeated Downloaded statuses
            // do not replace a loader that is already set. Task.Run moves reading the stream and
            // generating the thumbnail off the calling thread.
            _documentStatusObservable
                .Where(s => s == DocumentStatus.Downloaded)
                .Where(_ => AsyncImageThumbnailLoader == null && _document.FileFormat != FileFormatType.Document)
                .Select(_ => new Func<Task<Stream>>(() => Task.Run(async () =>
                {
                    var documentStream = await _documentManager.GetDocumentStreamAsync(_document);
                    return await _fileThumbnailService.GenerateThumbnailAsync(documentStream, _document.FileFormat);
                })))
                .BindTo(this, t => t.AsyncImageThumbnailLoader, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
            // Mirrors the status into the container. On DownloadInProgress it asks the manager for
            // the handle, so progress is tracked even when the handle did not come from
            // DownloadDocumentAsync.
            _documentStatusObservable
                .Subscribe(s =>
                {
                    _propertyIsolationContainer.IsDownloaded = s == DocumentStatus.Downloaded;
                    if (s == DocumentStatus.DownloadInProgress)
                    {
                        _propertyIsolationContainer.DocumentDownloadHandle =
                            _documentManager.GetDocumentDownloadHandle(_document);
                    }
                })
                .DisposeWith(disposables);
            // Sampling every 200 ms limits UI updates during fast transfers. Only the latest
            // handle and statistics pair in each window is applied on the main thread.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.DocumentDownloadHandle,
                    x => x._propertyIsolationContainer.DocumentDownloadHandle.Stat)
                .Sample(TimeSpan.FromMilliseconds(200))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(x =>
                {
                    var (handle, downloadStat) = x;
                    if (handle != null)
                    {
                        // The ratio is scaled to a percentage, and the cast truncates it. For
                        // example, 0.374 becomes 37.4, which becomes 37.
                        DownloadProgress = (int?) (downloadStat.TransferredRatio * 100);
                        var speed = string.Format(Strings.DownloadSpeedFormat,
                            _fileSizeFormatter.Format(downloadStat.TransferSpeed));
                        // When the remaining time is unknown, the localized placeholder is used
                        // instead of a formatted duration.
                        var remainingTime = downloadStat.RemainingTime.HasValue
                            ? _timeFormatter.Format(downloadStat.RemainingTime.Value)
                            : Strings.UnknownInRemainingTime;
                        DownloadMessage = string.Format(Strings.DocumentRepositoryDocumentBrowserDownloadMessage, speed,
                            remainingTime);
                    }
                    else
                    {
                        DownloadProgress = null;
                        DownloadMessage = null;
                    }
                })
                .DisposeWith(disposables);
            // A non-null Result means the transfer has ended. A failure is reported through the
            // error handler, whose message string is dropped here. Clearing the handle then
            // triggers the reset subscription below.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.DocumentDownloadHandle,
                    x => x._propertyIsolationContainer.DocumentDownloadHandle.Result, (h, r) => r)
                .Where(r => r != null)
                .Subscribe(r =>
                {
                    if (!r.Success)
                    {
                        DocumentDownloadErrorHandling(r.Error);
                    }
                    _propertyIsolationContainer.DocumentDownloadHandle = null;
                })
                .DisposeWith(disposables);
            // Resets the progress fields when the handle is cleared, whether by completion, by an
            // error or by the error handler.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.DocumentDownloadHandle)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Where(h => h == null)
                .Subscribe(_ =>
                {
                    DownloadProgress = null;
                    DownloadMessage = null;
                })
                .DisposeWith(disposables);

            // Logs download command errors here as well, alongside the message handling that
            // HandleException was given.
            _downloadCommand.ThrownExceptions
                .Merge(_downloadLatestVersionCommand.ThrownExceptions)
                .Subscribe(ex => Logger.Error(ex))
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Starts a download only when the current network access allows it. If the user declines
        /// or there is no connection, it returns without setting a handle.
        /// </summary>
        private async Task DownloadDocumentAsync()
        {
            Logger.Debug("DL command exec...");

            var shouldDownload = false;
            // Any NetworkAccess value not listed leaves shouldDownload false and shows no dialog.
            switch (_connectivityService.CurrentNetworkAccess)
            {
                case NetworkAccess.ConstrainedInternet:
                {
                    // If the dialog closes without a button, ButtonClicked is null. The comparison
                    // then yields false and nothing is downloaded.
                    shouldDownload = (await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateConfirmationDialog(
                            Strings.DocumentDownloadInternetAccessConstrainedDialogTitle,
                            Strings.DocumentDownloadInternetAccessConstrainedDialogMessage,
                            "ok",
                            "cancel"))).ButtonClicked?.Id == "ok";
                    break;
                }
                case NetworkAccess.Local:
                case NetworkAccess.None:
                {
                    // The acknowledgment dialog has only an "ok" button. Its result is ignored
                    // because this branch never downloads.
                    await _dialogService
                        .ShowAsync(_dialogConfigurationFactory.CreateAcknowledgmentDialog(
                            Strings.DocumentDownloadNoInternetDialogTitle,
                            Strings.DocumentDownloadNoInternetDialogMessage,
                            "ok", null));
                    shouldDownload = false;
                    break;
                }
                case NetworkAccess.Internet:
                    shouldDownload = true;
                    break;
            }

            if (shouldDownload)
            {
                // Storing the handle is what the activation subscriptions react to. Progress,
                // result handling and the cancel target all come from this property.
                _propertyIsolationContainer
                    .DocumentDownloadHandle = await _documentManager.DownloadAsync(_document);
            }
        }

        /// <summary>
        /// Returns the toast text for a failed download, or null. It clears the handle first so the
        /// progress fields reset whatever the message turns out to be.
        /// </summary>
        private string DocumentDownloadErrorHandling(Exception ex)
        {
            Logger.Error(ex);
            _propertyIsolationContainer.DocumentDownloadHandle = null;
            Logger.Info($"Connectivity status => {_connectivityService.CurrentNetworkAccess}");
            switch (_connectivityService.CurrentNetworkAccess)
            {
                case NetworkAccess.None:
                case NetworkAccess.Local:
                    return Strings.DocumentDownloadFailureNoInternetToastMessage;
                case NetworkAccess.ConstrainedInternet:
                case NetworkAccess.Internet:
                    // With a working connection, cancellation returns no message. Any other
                    // exception gets the general failure text.
                    if (ex is OperationCanceledException)
                    {
                        return null;
                    }
                    return Strings.DocumentDownloadFailureGeneralToastMessage;
                // Network states not listed above produce no message.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reactive holder for the mutable download state, kept apart from the view model's public
        /// properties. The constructor and the subscriptions share it through IsolationContainer
        /// and the private field.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public bool IsDownloaded { get; set; }
            [Reactive]
            public IDownloadHandle DocumentDownloadHandle { get; set; }
        }
    }
}
