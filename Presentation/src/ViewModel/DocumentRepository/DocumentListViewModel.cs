/*
 * Drives browsing of a document repository as a drill-down list, with back, home and download-all
 * commands. Every navigation goes through a behavior subject, which is also handed to each
 * document view model the factory builds. Once the view model is activated, non-null values from
 * the subject are pushed onto a navigation stack, unless already on top, and become the current
 * document. A change of current document fetches that document's children, which are wrapped in
 * view models, sorted, and exposed as Documents on the main thread. The stack also yields the
 * slash-separated Path, headed by the current project's code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Document;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.DocumentRepository
{
    public partial class DocumentListViewModel : ActivableBaseViewModel
    {
        private readonly IDocumentRepositoryService _documentService;
        /// <summary>
        /// Starts with null so no navigation happens until a document is emitted; as a behavior
        /// subject it replays the latest document to a subscriber that attaches later, such as the
        /// one set up in WhenActivated.
        /// </summary>
        private readonly BehaviorSubject<DocumentViewModel?> _documentNavigationSubject;
        /// <summary>
        /// History of visited documents whose top is the current one; the back command pops it and
        /// Path is built from it.
        /// </summary>
        private readonly ObservableStack<DocumentViewModel> _documentNavigationStack;
        /// <summary>
        /// Built on the first read of Documents, which runs InitDocuments and starts the
        /// child-document pipelines.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<DocumentViewModel>> _lazyReadOnlyDocuments;
        private readonly IDocumentDownloaderService<IDocumentFromRepository> _documentDownloaderService;
        private readonly ReactiveCommand<Unit, Unit> _navigateBackCommand;
        private readonly ReactiveCommand<Unit, Unit> _navigateHomeCommand;
        private readonly ReactiveCommand<Unit, Unit> _downloadAllDocumentsCommand;
        /// <summary>
        /// Optional starting document; when null, the list opens at the project home document.
        /// </summary>
        private readonly IDocumentFromRepository? _document;
        private readonly Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel> _documentViewModelFactory;
        private readonly IProjectManager _projectManager;
        public DocumentListViewModel(
            ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IProjectManager projectManager, IDocumentRepositoryService documentService, IDocumentDownloaderService<IDocumentFromRepository> documentDownloaderService,
            Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel> documentViewModelFactory, IDocumentFromRepository? document = null) : base(
            logger, schedulerProvider, eventTracker, errorTracker)
        {
            projectManager.AssertNotNull(nameof(projectManager));
            documentService.AssertNotNull(nameof(documentService));
            documentDownloaderService.AssertNotNull(nameof(documentDownloaderService));
            documentViewModelFactory.AssertNotNull(nameof(documentViewModelFactory));

            _projectManager = projectManager;
            _documentService = documentService;
            _documentDownloaderService = documentDownloaderService;
            _documentViewModelFactory = documentViewModelFactory;
            _document = document;

            _documentNavigationSubject = new BehaviorSubject<DocumentViewModel?>(null);
            _documentNavigationStack = new ObservableStack<DocumentViewModel>();
            _lazyReadOnlyDocuments = this.CreateLazyReadOnlyObservableCollection(InitDocuments);

            _navigateBackCommand = ReactiveCommand.Create(
                () =>
                {
                    EventTracker.UserEvent("Back");
                    // Back needs a previous entry: with the stack [home, folder] (count 2),
                    // popping leaves home on top, while with one entry there is nothing to go back
                    // to. The can-execute observable below applies the same count rule.
                    if (_documentNavigationStack.Count < 2)
                    {
                        return;
                    }

                    _documentNavigationStack.Pop();
                    // The new top also goes through the navigation subject, so a later replay
                    // matches the top of the stack and is not pushed again.
                    CurrentDocument = _documentNavigationStack.Peek();
                    _documentNavigationSubject.OnNext(CurrentDocument);
                }, _documentNavigationStack.ObserveCount().Select(c => c > 1));

            _navigateHomeCommand = ReactiveCommand.Create(
                () =>
                {
                    EventTracker.UserEvent("Show home");
                    // Clearing first means the home document emitted below lands on an empty stack
                    // and becomes its only entry, so Path shrinks to the project code plus the
                    // home document's name.
                    _documentNavigationStack.Clear();
                    _documentService.GetProjectHomeDocumentAsync().ToObservable().Subscribe(
                        root => { _documentNavigationSubject.OnNext(_documentViewModelFactory(root, _documentNavigationSubject).DisposeWith(Disposables)); });
                });

            // Download is enabled only while the list has items; the count is not observed until
            // first activation and reads false before that.
            var isDownloadAllowed = this.DeferObservableSubscriptionToFirstActivation(
                () => Documents.ObserveCount().Select(c => c > 0), false, SchedulerProvider.MainThreadScheduler, true);
            _downloadAllDocumentsCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    EventTracker.UserEvent("Download all documents");
                    // A cancelled download ends the command quietly; other exceptions pass to
                    // HandleException.
                    try
                    {
                        // Snapshots the documents listed at the moment the command runs.
                        var contents = Documents.Select(d => d.Document).ToArray();
                        await _documentDownloaderService.DownloadDocumentsAsync(contents);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }, isDownloadAllowed).HandleException(this);
        }

        /// <summary>
        /// Set by the navigation pipeline and by the back command; each non-null change triggers a
        /// fetch of that document's children for Documents.
        /// </summary>
        [Reactive]
        private DocumentViewModel? CurrentDocument { get; set; }

        [Reactive]
        public string Path { get; private set; }

        public ReadOnlyObservableCollection<DocumentViewModel> Documents => _lazyReadOnlyDocuments.Value;

        public ReactiveCommand<Unit, Unit> NavigateBackCommand => _navigateBackCommand;

        public ReactiveCommand<Unit, Unit> NavigateHomeCommand => _navigateHomeCommand;

        public ReactiveCommand<Unit, Unit> DownloadAllDocumentsCommand => _downloadAllDocumentsCommand;

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // A document passed to the constructor opens directly; otherwise the home document is
            // fetched asynchronously and emitted when it arrives.
            if (_document != null)
            {
                _documentNavigationSubject.OnNext(_documentViewModelFactory(_document, _documentNavigationSubject).DisposeWith(Disposables));
                return;
            }

            _documentService.GetProjectHomeDocumentAsync().ToObservable().Subscribe(
                document =>
                {
                    var documentViewModel = _documentViewModelFactory(document, _documentNavigationSubject).DisposeWith(Disposables);
                    _documentNavigationSubject.OnNext(documentViewModel);
                }).DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The subject's initial null is filtered out, so nothing is pushed or bound until a
            // real document arrives.
            _documentNavigationSubject.Where(d => d is not null).Do(d => Logger.Debug($"Navigates to [{d!.Document.Id}]")).Do(
                    d =>
                    {
                        // A value equal to the current top, such as the one re-emitted by the back
                        // command, is still bound but not pushed again, which keeps consecutive
                        // duplicates off the stack.
                        if (_documentNavigationStack.TryPeek(out var previousDocument) && previousDocument == d)
                        {
                            return;
                        }

                        _documentNavigationStack.Push(d);
                    }).ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.CurrentDocument).DisposeWith(disposables);

            // Recomputed on every count change. The aggregate inserts each element at index 0,
            // which reverses the stack's enumeration order: enumeration [C, B, A] gives [A, B, C],
            // and with project code P and empty names dropped, the path is P/A/B/C.
            _documentNavigationStack.ObserveCount().Select(_ => _documentNavigationStack.Aggregate(new List<string>(), (acc, value) =>
                {
                    acc.Insert(0, value.Name);
                    return acc;
                })).Select(stack => stack.Prepend(_projectManager.CurrentProject.Code))
                .Select(stack => string.Join("/", stack.Where(s => !string.IsNullOrEmpty(s)))).ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Path).DisposeWith(disposables);
        }

        private ReadOnlyObservableCollection<DocumentViewModel> InitDocuments()
        {
            // Switch drops the result of an earlier child fetch once the current document changes,
            // so a slow response for a folder already left cannot replace the list for the new
            // one.
            this.WhenAnyValue(x => x.CurrentDocument).Where(d => d != null).Select(d => _documentService.GetChildDocumentsAsync(d!.Document, false, false).ToObservable())
                .Switch().BindToSourceList(out var sourceDocuments, true).Subscribe().DisposeWith(Disposables);

            // DisposeMany disposes view models as they leave the list. The sort puts folders
            // first, because their !IsFolder key is false, and orders each group by name.
            sourceDocuments.Connect().Transform(d => _documentViewModelFactory(d, _documentNavigationSubject)).DisposeMany()
                .Sort(OrderedComparer.For<DocumentViewModel>().OrderBy(d => !d.Document.IsFolder).ThenBy(d => d.Document.Name)).ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var readonlyDocuments).Subscribe().DisposeWith(Disposables);

            // The collection is kept updated on the main thread by the pipeline above, whose
            // subscription is tied to the view model's Disposables.
            return readonlyDocuments;
        }
    }
}
