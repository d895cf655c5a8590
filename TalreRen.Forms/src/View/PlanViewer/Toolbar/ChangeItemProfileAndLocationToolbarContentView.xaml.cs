/*
 * Code-behind for a toolbar content view whose generic base ties it to the item profile and
 * location tooltip view model.
 */
using Presentation.ViewModel.PlanViewer.Control.Tooltip;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.PlanViewer.Toolbar
{
    public partial class ChangeItemProfileAndLocationToolbarContentView : BaseContentView<ChangeItemProfileAndLocationTootipViewModel>
    {
        public ChangeItemProfileAndLocationToolbarContentView()
        {
            // Builds the elements declared in the matching XAML markup.
            InitializeComponent();
        }
    }
}
