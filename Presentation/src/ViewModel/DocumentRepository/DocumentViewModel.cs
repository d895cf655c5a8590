/*
 * Wraps a repository document as a browsable list item. Choosing a folder hands this view model to
 * a navigation observer, while choosing a file falls back to the base class's select behaviour,
 * and local deletion is offered only for non-folders. While the view is active, Path follows the
 * document and Subtitle shows either the folder's child count or the file's formatted size,
 * depending on Document.IsFolder. Subscriptions made on activation last only until that
 * activation's disposables are disposed.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Formatter.File;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Document;
using ApplicationService.Contract.Connectivity;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.File;
using Presentation.Contract.Factory.Dialog;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Common.Reactive.Extensions;

namespace Presentation.ViewModel.DocumentRepository
{
    public partial class DocumentViewModel : BaseDocumentViewModel<IDocumentFromRepository>
    {
        private readonly IDocumentRepositoryService _documentService;
        /// <summary>
        /// Receives this view model when a folder item is selected; whoever created the item
        /// decides what navigating into the folder means.
        /// </summary>
        private readonly IObserver<DocumentViewModel> _documentNavigationObserver;

        public override ReactiveCommand<Unit, Unit> SelectCommand { get; }
        public override ReactiveCommand<Unit, Unit> DeleteLocallyCommand { get; }
        public DocumentViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDocumentViewModelDelegate<IDocumentFromRepository> documentViewModelDelegate,
            IDocumentRepositoryService documentService,
            IDocumentManager<IDocumentFromRepository> documentManager,
            IConnectivityService connectivityService,
            IFileSizeFormatter fileSizeFormatter,
            ITimeFormatter timeFormatter,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IFileThumbnailService fileThumbnailService,
            IDocumentFromRepository document,
            IObserver<DocumentViewModel> documentNavigationObserver = null)
            : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                documentViewModelDelegate,
                documentService,
                documentManager,
                connectivityService,
                fileSizeFormatter,
                timeFormatter,
                dialogService,
                dialogConfigurationFactory,
                fileThumbnailService,
                document)
        {
            documentService.AssertNotNull(nameof(documentService));
            documentNavigationObserver.AssertNotNull(nameof(documentNavigationObserver));

            _documentService = documentService;
            _documentNavigationObserver = documentNavigationObserver;
            // Replaces the inherited command but keeps its availability: the base command's
            // CanExecute stream is passed through, so this command is enabled when the base one
            // is.
            SelectCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                if (Document.IsFolder)
                {
                    EventTracker.UserEvent($"Open folder {Document}");
                    _documentNavigationObserver?.OnNext(this);
                }
                else
                {
                    // Files keep the inherited behaviour; awaiting the base command's Execute runs
                    // it once and finishes when it completes.
                    await base.SelectCommand.Execute();
                }
            }, base.SelectCommand.CanExecute);
            // Combines the base command's availability with the folder flag, so canExecute true
            // and isFolder true yields false. A folder therefore never offers local deletion,
            // whatever the base command allows.
            DeleteLocallyCommand = ReactiveCommand.CreateFromTask(async () => await base.DeleteLocallyCommand.Execute(), base.DeleteLocallyCommand.CanExecute.CombineLatest(this.WhenAnyValue(x => x.Document.IsFolder),
                (canExecute, isFolder) => { return canExecute && !isFolder; }));
        }

        [Reactive] public string Path { get; private set; }
        [Reactive] public string Subtitle { get; private set; }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Path mirrors Document.Path, and updates are delivered on the main thread so UI
            // bindings are changed from that thread.
            this.WhenAnyValue(x => x.Document.Path)
                .BindTo(this, t => t.Path, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // For folders the subtitle is the number of children: a folder with 3 child documents
            // gets the localized item-count string formatted with 3. Switch keeps only the newest
            // child-document request, so once a newer request has started, a late result from an
            // older one is dropped.
            this.WhenAnyValue(x => x.Document.IsFolder)
                .Where(isFolder => isFolder)
                .Select(d => _documentService.GetChildDocumentsAsync(Document).ToObservable())
                .Switch()
                .Select(documents => documents.Count())
                .Select(c => string.Format(Strings.DocumentRepositoryDocumentBrowserFolderItemCountTitle, c))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Subtitle)
                .DisposeWith(disposables);
            
            // For files the subtitle is the formatted file size. Document.FileSize is read only
            // when the IsFolder chain emits false and is not observed on its own, so a size change
            // alone does not refresh the subtitle.
            this.WhenAnyValue(x => x.Document.IsFolder)
                .Where(isFolder => !isFolder)
                .Select(_ => FileSizeFormatter.Format(Document.FileSize))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Subtitle)
                .DisposeWith(disposables);
        }
    }
}
