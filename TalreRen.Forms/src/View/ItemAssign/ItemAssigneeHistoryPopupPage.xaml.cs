/*
 * Popup page that scrolls its collection view back to the first item whenever the view model's
 * assignee history collection reports a count change.
 */
using Common.Reactive.Extensions;
using Presentation.ViewModel.ItemAssign;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;


namespace TalreRen.Forms.View.ItemAssign
{
    public partial class ItemAssigneeHistoryPopupPage : BasePopupPage<ItemAssigneeHistoryViewModel>
    {
        public ItemAssigneeHistoryPopupPage()
        {
            this.InitializeComponent();
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Switch drops the count stream of a replaced collection, so only the current
            // collection scrolls the list; DisposeWith ties the subscription's lifetime to the
            // disposables passed in.
            this.WhenAnyValue(x => x.ViewModel.AssigneeHistories)
                .WhereNotNull()
                .Select(c => c.ObserveCount())
                .Switch()
                .Subscribe(_ => this.CollectionView.ScrollTo(0, position: ScrollToPosition.Start))
                .DisposeWith(disposables);
        }
    }
}
