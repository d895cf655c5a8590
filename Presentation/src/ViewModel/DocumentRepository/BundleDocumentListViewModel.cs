/*
 * Shows the documents of one bundle and offers a single command that downloads them all. The
 * document list is built lazily on first access of Documents: the bundle's child documents are
 * loaded through the bundle service and wrapped in DocumentViewModel instances on the main thread.
 * While the view model is active, BundleName follows the bundle's title. DownloadAllCommand reads
 * Documents, so running it also triggers the load if nothing has read the list yet.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Message;
using Business.Contract.Model.Bundle;
using Business.Contract.Model.Document;
using Business.Contract.Service.Bundle;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Resources.i18n;
using UnitMessage = System.Reactive.Unit;

namespace Presentation.ViewModel.DocumentRepository
{
    public class BundleDocumentListViewModel : ActivableBaseViewModel
    {
        private readonly Subject<DocumentViewModel> _navigationSubject;
        private readonly IBundleService _bundleService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly IBundle _bundle;
        /// <summary>
        /// Builds a DocumentViewModel from a repository document; the second argument is the shared
        /// navigation subject, which each document view model receives as its observer.
        /// </summary>
        private readonly Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel> _documentViewModelFactory;
        /// <summary>
        /// Holds the bound collection so that the loading pipeline in InitDocuments is created only
        /// when Documents is first read, not in the constructor.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<DocumentViewModel>> _lazyReadOnlyDocuments;
        private readonly ReactiveCommand<UnitMessage, UnitMessage> _downloadAllCommand;

        public BundleDocumentListViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IBundleService bundleService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IBundle bundle,
            Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel> documentViewModelFactory) : base(logger,
            schedulerProvider,
            eventTracker,
            errorTracker)
        {
            bundleService.AssertNotNull(nameof(bundleService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            bundle.AssertNotNull(nameof(bundle));
            documentViewModelFactory.AssertNotNull(nameof(documentViewModelFactory));

            _navigationSubject = new Subject<DocumentViewModel>();

            _bundleService = bundleService;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _bundle = bundle;
            _documentViewModelFactory = documentViewModelFactory;

            _lazyReadOnlyDocuments = this.CreateLazyReadOnlyObservableCollection(InitDocuments);

            // Flow: count the documents that are not yet downloaded, stop with an info message
            // when there are none, otherwise ask for confirmation and then fire the download
            // commands.
            _downloadAllCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent($"Download all documents in {_bundle}");

                // The count only feeds the early exit and the dialog text. For example, with 5
                // documents of which 2 are downloaded, the count is 3 and the dialog message is
                // formatted with 3.
                var documentsToDownloadCount = Documents.Count(d => !d.IsolationContainer.IsDownloaded);

                if (documentsToDownloadCount == 0)
                {
                    _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(Strings.DocumentRepositoryBundleAllDocumentsAreDownloadedTitle));
                    return;
                }

                var dialogResult = await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateConfirmationDialog(Strings.DocumentRepositoryBundleDownloadAllDialogTitle,
                    string.Format(Strings.DocumentRepositoryBundleDownloadAllDialogMessage, documentsToDownloadCount), "ok", "cancel"));

                // A null ButtonClicked, such as a dialog closed without pressing a button, gives a
                // null Id and is treated like "cancel".
                if (dialogResult.ButtonClicked?.Id != "ok")
                {
                    return;
                }

                // Every DownloadCommand runs first, then every DownloadLatestVersionCommand, and
                // this covers all documents, not only the ones counted above. With 5 documents
                // this makes 10 invocations.
                foreach (var downloadCommand in Documents.Select(d => d.DownloadCommand).Concat(Documents.Select(d => d.DownloadLatestVersionCommand)))
                {
                    // InvokeCommand executes the command only when its CanExecute is currently
                    // true, so a command that cannot run is skipped rather than queued.
                    Observable.Return(UnitMessage.Default).InvokeCommand(downloadCommand);
                }
            });
        }

        [Reactive]
        public string BundleName { get; private set; }

        public ReadOnlyObservableCollection<DocumentViewModel> Documents => _lazyReadOnlyDocuments.Value;

        public ReactiveCommand<UnitMessage, UnitMessage> DownloadAllCommand => _downloadAllCommand;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Tied to the activation disposables, so BundleName stops following the title once the
            // view model is deactivated.
            this.WhenAnyValue(x => x._bundle.Title)
                .BindTo(this, t => t.BundleName, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        private ReadOnlyObservableCollection<DocumentViewModel> InitDocuments()
        {
            // Loads the child documents once into a DynamicData source list; the subscription
            // lives until the view model's Disposables are disposed, not just until deactivation.
            _bundleService.GetChildDocumentsAsync(_bundle)
                .ToObservable()
                .BindToSourceList(out var documentsSourceList)
                .Subscribe()
                .DisposeWith(Disposables);

            documentsSourceList
                .Connect()
                .Transform(d => _documentViewModelFactory.Invoke(d, _navigationSubject))
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var documents, 25)
                .Subscribe()
                .DisposeWith(Disposables);

            return documents;
        }
    }
}
