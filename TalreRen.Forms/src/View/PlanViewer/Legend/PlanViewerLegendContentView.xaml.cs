/*
 * Hosts the plan viewer legend, pushing each non-null legend list view model from the view model
 * onto its local navigation control.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.PlanViewer.Legend;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.PlanViewer.Legend;

public partial class PlanViewerLegendContentView
   : BaseContentView<PlanViewerLegendViewModel>
{
   public PlanViewerLegendContentView()
   {
      InitializeComponent();
   }

   public LocalNavigationContentView LocalNavigationContentView => _LocalNavigationContentView;

   protected override void InitUi(CompositeDisposable disposables)
   {
      base.InitUi(disposables);

      // WhenAnyObservable follows the current ViewModel's observable; nulls are dropped before
      // PushItem, and the subscription ends when the disposables are disposed.
      this.WhenAnyObservable(x => x.ViewModel.LegendListViewModelObservable)
          .Where(x => x is not null)
          .Subscribe(vm => _LocalNavigationContentView.PushItem(vm))
          .DisposeWith(disposables);
   }
}
