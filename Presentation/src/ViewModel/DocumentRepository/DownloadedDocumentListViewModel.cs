/*
 * Shows the downloaded documents of one file category as a live list of document view models. At
 * construction the category becomes a display name, and it also becomes a set of file format types
 * that selects which downloaded documents the manager reports. The list is built lazily by
 * InitDownloadedDocuments the first time Documents is read. Its subscriptions and item view models
 * live until Disposables is disposed.
 */
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Reactive.Extensions;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.DocumentRepository
{
    public partial class DownloadedDocumentListViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Passed to every document view model as its navigation observer.
        /// </summary>
        private readonly Subject<DocumentViewModel> _navigationSubject;
        private readonly Lazy<ReadOnlyObservableCollection<DocumentViewModel>> _lazyReadOnlyDocuments;
        private readonly IDocumentRepositoryDocumentManager _documentManager;
        private readonly FileCategory _fileCategory;
        private readonly Func<FileCategory, string> _fileCategoryNameConverter;
        private readonly Func<FileCategory, IEnumerable<FileFormatType>> _fileCategoryFileFormatTypeConverter;
        private readonly Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel> _documentViewModelFactory;
        public DownloadedDocumentListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDocumentRepositoryDocumentManager documentManager,
            FileCategory fileCategory,
            Func<FileCategory, string> fileCategoryNameConverter,
            Func<FileCategory, IEnumerable<FileFormatType>> fileCategoryFileFormatTypeConverter,
            Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel> documentViewModelFactory
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            documentManager.AssertNotNull(nameof(documentManager));
            fileCategoryNameConverter.AssertNotNull(nameof(fileCategoryNameConverter));
            fileCategoryFileFormatTypeConverter.AssertNotNull(nameof(fileCategoryFileFormatTypeConverter));
            documentViewModelFactory.AssertNotNull(nameof(documentViewModelFactory));

            _documentManager = documentManager;
            _fileCategory = fileCategory;
            _fileCategoryNameConverter = fileCategoryNameConverter;
            _fileCategoryFileFormatTypeConverter = fileCategoryFileFormatTypeConverter;
            _documentViewModelFactory = documentViewModelFactory;
            _navigationSubject = new Subject<DocumentViewModel>();
            // Deferring construction means no subscription to the document manager exists until
            // Documents is first read.
            _lazyReadOnlyDocuments = this.CreateLazyReadOnlyObservableCollection(InitDownloadedDocuments);
            CategoryName = _fileCategoryNameConverter.Invoke(fileCategory);
        }

        [Reactive] public string CategoryName { get; private set; }
        public ReadOnlyObservableCollection<DocumentViewModel> Documents => _lazyReadOnlyDocuments.Value;

        private ReadOnlyObservableCollection<DocumentViewModel> InitDownloadedDocuments()
        {
            // Mirrors the manager's stream for this category's format types into a source list.
            // This must run first because the next pipeline connects to the list it outputs.
            _documentManager.ObserveDownloadedDocuments(_fileCategoryFileFormatTypeConverter.Invoke(_fileCategory))
                .BindToSourceList(out var downloadedDocuments)
                .Subscribe()
                .DisposeWith(Disposables);
                
            // Each downloaded document becomes a view model. DisposeMany disposes a view model
            // when its document leaves the list and disposes the remaining ones when the
            // subscription ends. Changes are moved to the main thread before reaching the bound
            // collection, and with a reset threshold of 25, a change set larger than that is
            // applied as one reset instead of individual notifications.
            downloadedDocuments.Connect()
                .Transform(d => _documentViewModelFactory.Invoke(d, _navigationSubject))
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var readOnlyDownloadedDocuments, 25)
                .Subscribe()
                .DisposeWith(Disposables);
            
            return readOnlyDownloadedDocuments;
        }
    }
}
