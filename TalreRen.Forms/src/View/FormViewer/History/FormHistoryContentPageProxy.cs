/*
 * Lets a page built for the aggregated history model act as the ReactiveUI view for
 * FormHistoryViewModel, keeping the outer model and handing its aggregated part to the inherited
 * page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.FormViewer.History;
using ReactiveUI;

namespace TalreRen.Forms.View.FormViewer.History
{
    public class FormHistoryContentPageProxy : FormAggregatedHistoryContentPage, IViewFor<FormHistoryViewModel>, IViewFor, IActivatableView
    {
        private FormHistoryViewModel _viewModel;

        FormHistoryViewModel IViewFor<FormHistoryViewModel>.ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                _viewModel = value;

                // The inherited ViewModel receives only the nested aggregated model, and value
                // must not be null.
                ViewModel = value.FormAggregatedHistoryViewModel;
            }
        }

        public FormHistoryContentPageProxy()
        {
            
        }
    }
}
