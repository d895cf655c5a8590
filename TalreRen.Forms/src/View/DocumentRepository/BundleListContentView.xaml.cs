/*
 * Shows a bundle list in a local navigation stack and pushes a bundle's document list on top when
 * one is emitted. Each new non-null bundle list view model resets the stack to itself. Both
 * subscriptions end when the disposables passed to InitUi are disposed.
 */
using System;
using System.Reactive.Linq;
using Presentation.ViewModel.DocumentRepository;
using ReactiveUI;
using System.Reactive.Disposables;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.DocumentRepository
{
	public partial class BundleListContentView : BaseContentView<DocumentRepositoryViewModel>
	{
		public BundleListContentView()
		{
			InitializeComponent();
		}

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            this
                .WhenAnyValue(x => x.ViewModel.DocumentBundleListViewModel)
                .WhereNotNull()
                .Subscribe(vm =>
                {
                    // Clearing first makes the new bundle list the only page, so pages from a
                    // replaced list are dropped.
                    LocalNavigationContentView.ClearNavigationStack();
                    LocalNavigationContentView.PushItem(vm);
                })
                .DisposeWith(disposables);
            
            // WhenAnyObservable follows the current bundle list's observable after a replacement,
            // so only that list can push pages.
            this
                .WhenAnyObservable(x => x.ViewModel.DocumentBundleListViewModel.BundleDocumentListViewModelObservable)
                .WhereNotNull()
                .Subscribe(vm =>
                {
                    LocalNavigationContentView.PushItem(vm);
                })
                .DisposeWith(disposables);
        }
    }
}
