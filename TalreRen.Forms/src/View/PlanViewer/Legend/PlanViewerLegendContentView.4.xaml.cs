using Presentation.ViewModel.PlanViewer.Legend;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;

using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Legend
{
    public partial class PlanViewerLegendContentView : Base.BaseContentView<PlanViewerLegendViewModel>
    {
    }
}
