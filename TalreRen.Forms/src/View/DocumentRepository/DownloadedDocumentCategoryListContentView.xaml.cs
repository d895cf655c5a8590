/*
 * Shows downloaded document categories as a drill-down in a local navigation stack: each new
 * category list resets the stack to that list, and each document list it emits is pushed on top.
 */
using Presentation.ViewModel.DocumentRepository;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using System;
using System.Reactive.Disposables;

using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.DocumentRepository
{
    public partial class DownloadedDocumentCategoryListContentView : BaseContentView<DocumentRepositoryViewModel>
    {
        public DownloadedDocumentCategoryListContentView()
        {
            InitializeComponent();
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            this.WhenAnyValue(x => x.ViewModel.DownloadedDocumentCategoryListViewModel)
                .WhereNotNull()
                .Subscribe(
                    (DownloadedDocumentCategoryListViewModel vm) =>
                    {
                        // Clearing first leaves only the current category list at the root, so
                        // replacing it drops pages from the previous one.
                        LocalNavigationContentView.ClearNavigationStack();
                        LocalNavigationContentView.PushItem(vm);
                    })
                .DisposeWith(disposables);

            // WhenAnyObservable switches to the current category list's observable when that list
            // is replaced.
            this.WhenAnyObservable(x => x.ViewModel.DownloadedDocumentCategoryListViewModel.DownloadedDocumentListViewModelObservable)
                .WhereNotNull()
                .Subscribe(
                    (DownloadedDocumentListViewModel vm) => LocalNavigationContentView.PushItem(vm))
                .DisposeWith(disposables);
        }
    }
}
