/*
 * Scrolls the pop-up's list of an item's controller history back to its first entry whenever the
 * view model's history collection reports a new count. The base page supplies the view model and a
 * disposables set, and the subscription is tied to that set so it ends with it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Reactive.Extensions;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.ItemController;
using ReactiveUI;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.ItemController
{
    /// <summary>
    /// Represents a pop-up screen showing the controller history of an item.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class ItemControllerHistoryPopupPage
        : BasePopupPage<ItemControllerHistoryViewModel>
    {
        /* Constructor */
        public ItemControllerHistoryPopupPage()
        {
            // Builds the XAML-declared controls, which creates the CollectionView field that the
            // subscription below scrolls.
            InitializeComponent();
        }

        /* Protected methods */
        protected override void InitUi( CompositeDisposable disposables )
        {
            base.InitUi( disposables );

            // Null collections are skipped, and Switch drops the previous collection's count
            // stream when ControllerHistories is replaced, so only the current collection triggers
            // scrolling to index 0.
            this.WhenAnyValue( x => x.ViewModel.ControllerHistories )
                .WhereNotNull()
                .Select( c => c.ObserveCount() )
                .Switch()
                .Subscribe( _ => CollectionView.ScrollTo( 0, position: ScrollToPosition.MakeVisible, animate: true ) )
                .DisposeWith( disposables );
        }
    }
}
