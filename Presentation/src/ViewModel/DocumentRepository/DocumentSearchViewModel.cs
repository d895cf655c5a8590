/*
 * Backs a document search screen: while activated, text from the search input method is copied
 * into SearchText, which is throttled, trimmed and turned into a repository name query whose
 * latest result fills a source list. That list is mapped to document view models, sorted folders
 * first and then by name, and bound on the main thread into Documents. Documents is built lazily
 * on first read. The download-all command's availability starts as false and then follows whether
 * Documents has any items, and running it downloads every document currently listed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Document;
using Presentation.Extension;
using Presentation.ViewModel.Common.InputMethod;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.DocumentRepository
{
    public partial class DocumentSearchViewModel : ActivableBaseViewModel
    {
        private readonly Subject<DocumentViewModel> _navigationSubject;
        /// <summary>
        /// Lazy so that the pipelines in InitDocuments are built on the first read of Documents and
        /// not during construction.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<DocumentViewModel>> _lazyDocuments;
        private readonly IInputMethod<string> _searchInputMethod;
        private readonly IConstantProvider _constantProvider;
        private readonly IDocumentRepositoryService _documentService;
        private readonly Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel> _documentViewModelFactory;
        private readonly IDocumentDownloaderService<IDocumentFromRepository> _documentDownloaderService;
        private readonly ReactiveCommand<Unit, Unit> _downloadAllDocumentsCommand;
        public DocumentSearchViewModel(ILogger logger,
                                       ISchedulerProvider schedulerProvider,
                                       IEventTracker eventTracker,
                                       IErrorTracker errorTracker,
                                       IDocumentRepositoryService documentService,
                                       IDocumentDownloaderService<IDocumentFromRepository> documentDownloaderService,
                                       Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel> documentViewModelFactory,                                 
                                       IConstantProvider constantProvider,
                                       IInputMethod<string> searchInputMethod)
                                       : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            documentService.AssertNotNull(nameof(documentService));
            documentDownloaderService.AssertNotNull(nameof(documentDownloaderService));
            documentViewModelFactory.AssertNotNull(nameof(documentViewModelFactory));
            constantProvider.AssertNotNull(nameof(constantProvider));
            searchInputMethod.AssertNotNull(nameof(searchInputMethod));

            _documentService = documentService;
            _documentDownloaderService = documentDownloaderService;
            _documentViewModelFactory = documentViewModelFactory;
            _constantProvider = constantProvider;
            _searchInputMethod = searchInputMethod;

            _navigationSubject = new Subject<DocumentViewModel>();

            // The canDownloadAll lambda reads Documents, so evaluating it also triggers the lazy
            // creation of the collection.
            _lazyDocuments = this.CreateLazyReadOnlyObservableCollection(InitDocuments);

            // The initial value false keeps the command disabled until a count arrives; for
            // example, a count of 3 enables it and a count of 0 disables it again.
            var canDownloadAll = this.DeferObservableSubscriptionToFirstActivation(() => Documents.ObserveCount().Select(c => c > 0),
                                                                                   false,
                                                                                   SchedulerProvider.MainThreadScheduler,
                                                                                   true);
            _downloadAllDocumentsCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Download all documents");

                try
                {
                    // The view models are copied into an array so the downloader gets a fixed
                    // list, even if the search results change while it runs.
                    var docs = Documents.Select(d => d.Document).ToArray();
                    await _documentDownloaderService.DownloadDocumentsAsync(docs);
                }
                catch (OperationCanceledException)
                {
                    // user canceled, we don't log
                }
            }, canExecute: canDownloadAll).HandleException(this);
        }

        /// <summary>
        /// The setter is private, and it is only written by the input method subscription in
        /// WhenActivated.
        /// </summary>
        [Reactive]
        public string? SearchText { get; private set; }

        public IInputMethod<string> SearchInputMethod => _searchInputMethod;

        public ReadOnlyObservableCollection<DocumentViewModel> Documents => _lazyDocuments.Value;

        public ReactiveCommand<Unit, Unit> DownloadAllDocumentsCommand => _downloadAllDocumentsCommand;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Only the Item2 part of each input value becomes the search text. The subscription is
            // disposed on deactivation, so SearchText stops changing while the view model is
            // inactive.
            _searchInputMethod.Data.Subscribe(x => SchedulerProvider.ExecuteOnMainThreadImmediatly(() => SearchText = x.Item2)).DisposeWith(disposables);
        }

        /// <summary>
        /// The search text changes will be filtered to only emit values after a given delta time.
        /// Empty search texts yield no <see cref="Documents"/>.
        /// </summary>
        private ReadOnlyObservableCollection<DocumentViewModel> InitDocuments()
        {
            SourceList<IDocumentFromRepository>? repositoryDocuments;

            // Throttle passes a value only after the text has stayed unchanged for the configured
            // time span, so typing "re" and then quickly "rep" queries only "rep". Trimming turns
            // whitespace-only input into an empty string, which, like null, yields an empty result
            // and no query. Switch drops the result of an older query once newer text arrives.
            this.WhenAnyValue(x => x.SearchText)
                      .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                      .Select(search => search?.Trim())
                      .Select(search => !string.IsNullOrEmpty(search)
                                            ? _documentService.GetDocumentsWithNameContainingAsync(search).ToObservable()
                                            : Observable.Return(Enumerable.Empty<IDocumentFromRepository>()))
                      .Switch()
                      .BindToSourceList(out repositoryDocuments)
                      .Subscribe()
                      .DisposeWith(Disposables);

            ReadOnlyObservableCollection<DocumentViewModel>? documents;

            // Each repository document is wrapped by the factory, and DisposeMany disposes the
            // wrapper when it leaves the list. The sort key !IsFolder is false for folders, so
            // folders come before files, and names order items within each group. The ObserveOn
            // call keeps changes to the bound collection on the main thread.
            repositoryDocuments.Connect()
                  .Transform(d => _documentViewModelFactory(d, _navigationSubject))
                  .DisposeMany()
                  .Sort(OrderedComparer.For<DocumentViewModel>()
                                       .OrderBy(d => !d.Document.IsFolder)
                                       .ThenBy(d => d.Name))
                  .ObserveOn(SchedulerProvider.MainThreadScheduler)
                  .Bind(out documents)
                  .Subscribe()
                  .DisposeWith(Disposables);

            // Bind assigns documents through its out parameter when the pipeline is set up, so it
            // is set by the time this line returns it.
            return documents;
        }
    }
}
