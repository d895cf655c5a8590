/*
 * Rebuilds the legend's group views whenever the view model's process template legend, its root
 * item or its legend items change. CreateBindings chains two WhenAnyValue stages, each switched to
 * the latest legend. On the main thread, the subscriber clears the items layer, then loads one
 * group view per legend item, passing that item's group and this view's binding context. The
 * subscription is disposed together with the disposables passed in.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalreRen.Forms.Extensions;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.PlanViewer.Legend;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Legend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanViewerLegendContentView :
        BaseContentView<PlanViewerLegendViewModel>
    {
        #region Overridden Methods

        protected override IDisposable CreateBindings(
            in CompositeDisposable disposables) {
            var viewModel = ViewModel;
            // When no view model is bound yet, no subscription is made and an empty disposable is
            // returned, so the base bindings are skipped.
            if (viewModel.IsNull()) {
                return Disposable.Empty;
            }

            // Null legends are filtered out, and each stage re-emits the legend itself whenever
            // RootItem or LegendItems changes; the computed tuples are discarded by Select(_ =>
            // v). Switch drops updates from an older legend once a newer one is set.
            viewModel.WhenAnyValue(
                    v => v.ProcessTemplateLegend)
                .Where(v => v.IsNotNull())
                .Select(
                    v => v.WhenAnyValue(
                            c => c.RootItem,
                            c => c.LegendItems,
                            (item, items) => {
                                if (item.IsNotNull()) {
                                    return (item.Title, true);
                                }

                                return default;
                            })
                        .Select(_ => v))
                .Switch()
                .WhereNotNull()
                .Select(
                    v => v.WhenAnyValue(
                            c => c.RootItem,
                            c => c.LegendItems,
                            (item, items) => {
                                if (v.IsNotNull()) {
                                    return (items, true);
                                }

                                return default;
                            })
                        .Select(_ => v))
                .Switch()
                .Subscribe(
                    v => {
                        Device.BeginInvokeOnMainThread(
                            async () => {
                                if (ProcessTemplateLegendItemsLayer.IsNotNull()) {
                                    // Because the layer is cleared before the null check, a legend
                                    // with no items list leaves the layer empty.
                                    ProcessTemplateLegendItemsLayer.Children.Clear();
                                    if (v.LegendItems.IsNull()) {
                                        return;
                                    }

                                    var root = this;
                                    // Iterating a ToList copy, with each load awaited in turn,
                                    // adds the views in the same order as the items.
                                    foreach (var legendItem in v.LegendItems.ToList()) {
                                        var parentValues = new object[] { legendItem.LegendGroup };
                                        var legendItemView = 
                                            await this.Load<PlanViewerProcessTemplateLegendGroupContentView, PlanViewerProcessTemplateLegendGroupViewModel>(
                                                parentValues,
                                                root.BindingContext);
                                        ProcessTemplateLegendItemsLayer.Children.Add(legendItemView);
                                    }
                                }
                            });
                    })
                .DisposeWith(disposables);

            return base.CreateBindings(disposables);
        }

        #endregion
    }
}
