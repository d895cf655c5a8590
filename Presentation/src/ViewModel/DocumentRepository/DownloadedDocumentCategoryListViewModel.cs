/*
 * Presents a fixed list of downloaded-document categories and turns a selected category into a
 * document list view model for it. One category view model is built per category at construction.
 * Each of them is handed the same navigation subject as its observer, so a selection in any
 * category flows through that subject to DownloadedDocumentListViewModelObservable. Every view
 * model created here is tied to this object's Disposables.
 */
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Subjects;
using System;
using System.Reactive.Linq;
using Business.Contract.Model.Document;
using System.Reactive.Disposables;

namespace Presentation.ViewModel.DocumentRepository
{
    public partial class DownloadedDocumentCategoryListViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared by all category items; an item pushing itself here is what triggers creation of a
        /// list view model.
        /// </summary>
        private readonly Subject<DownloadedDocumentCategoryViewModel> _navigationSubject;
        private readonly Func<FileCategory, IObserver<DownloadedDocumentCategoryViewModel>, DownloadedDocumentCategoryViewModel> _downloadedDocumentCategoryViewModelFactory;
        private readonly Func<FileCategory, DownloadedDocumentListViewModel> _downloadedDocumentListViewModelFactory;
        private readonly ReadOnlyObservableCollection<DownloadedDocumentCategoryViewModel> _downloadedDocumentsCategories;
        public DownloadedDocumentCategoryListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IEnumerable<FileCategory> categories,
            Func<FileCategory, IObserver<DownloadedDocumentCategoryViewModel>, DownloadedDocumentCategoryViewModel>
                downloadedDocumentCategoryViewModelFactory,
            Func<FileCategory, DownloadedDocumentListViewModel> downloadedDocumentListViewModelFactory) : base(logger,
            schedulerProvider, eventTracker, errorTracker)
        {
            categories.AssertNotNull(nameof(categories));
            downloadedDocumentCategoryViewModelFactory.AssertNotNull(nameof(downloadedDocumentCategoryViewModelFactory));
            downloadedDocumentListViewModelFactory.AssertNotNull(nameof(downloadedDocumentListViewModelFactory));
            
            _downloadedDocumentCategoryViewModelFactory = downloadedDocumentCategoryViewModelFactory;
            _downloadedDocumentListViewModelFactory = downloadedDocumentListViewModelFactory;
            _navigationSubject = new Subject<DownloadedDocumentCategoryViewModel>();

            // Categories are enumerated once, here. The collection holds one item per input
            // category, in input order, and nothing changes it afterwards; an empty input gives an
            // empty list.
            _downloadedDocumentsCategories =
                new ReadOnlyObservableCollection<DownloadedDocumentCategoryViewModel>(
                    new ObservableCollection<DownloadedDocumentCategoryViewModel>(
                        categories.Select(c => _downloadedDocumentCategoryViewModelFactory.Invoke(c, _navigationSubject).DisposeWith(Disposables))));
        }

        public ReadOnlyObservableCollection<DownloadedDocumentCategoryViewModel> Categories => _downloadedDocumentsCategories;

        /// <summary>
        /// Each subscription builds its own pipeline. With two subscribers, a single category
        /// selection calls the list factory twice and produces two separate list view models, all
        /// kept alive until Disposables is disposed.
        /// </summary>
        public IObservable<DownloadedDocumentListViewModel> DownloadedDocumentListViewModelObservable =>
            _navigationSubject.AsObservable()
                .Select(b =>
                    _downloadedDocumentListViewModelFactory.Invoke(b.FileCategory).DisposeWith(Disposables));
    }
}
