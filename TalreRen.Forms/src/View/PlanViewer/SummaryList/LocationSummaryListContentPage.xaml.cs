/*
 * Code-behind for a page whose generic base class is typed with the location summary list view
 * model; it adds no state or behaviour of its own.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Location.Summary;
using Presentation.ViewModel.PlanViewer.SummaryList;

using ReactiveUI;
using System.Reactive;

using ContentPage = Xamarin.Forms.ContentPage;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace TalreRen.Forms.View.PlanViewer.SummaryList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationSummaryListContentPage 
        : BaseContentPage<Presentation.ViewModel.PlanViewer.SummaryList.LocationSummaryListViewModel>
    {
        public LocationSummaryListContentPage() {
            // Creates the page's elements from its compiled XAML.
            InitializeComponent();
        }
    }
}
