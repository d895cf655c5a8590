/*
 * Popup page for an item's subscriber list that scrolls its list back to the first item whenever
 * the number of subscribers changes. When the view model swaps in a new collection, only the
 * newest one's count is followed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Reactive.Extensions;
using Presentation.ViewModel.ItemSubscribe;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.ItemSubscribe;

[ XamlCompilation( XamlCompilationOptions.Compile ) ]
public partial class ItemSubscriberListPopupPage : BasePopupPage<ItemSubscriberListViewModel>
{
    public ItemSubscriberListPopupPage()
    {
        InitializeComponent();
    }

    protected override void InitUi(CompositeDisposable disposables)
    {
        base.InitUi( disposables );

        // A null collection is skipped. Switch drops the old collection's count stream whenever
        // the property changes. Each count change scrolls the list with animation to index 0, and
        // group index -1 means the list is not grouped.
        this.WhenAnyValue( x => x.ViewModel.UserSubscribers )
            .WhereNotNull()
            .Select( c => c.ObserveCount() )
            .Switch()
            .Subscribe( _ => this.CollectionView
                .ScrollTo(
                    0,
                    -1,
                    ScrollToPosition.MakeVisible,
                    true
                ) )
            .DisposeWith( disposables );
    }
}
