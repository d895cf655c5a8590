/*
 * Creates the drawing resource view model for a given drawing.
 */
using Business.Contract.Model.Drawing;

namespace Presentation.ViewModel.PlanViewer.ItemViewModel
{
    public interface IPlanViewerDrawingViewModelDelegate
    {
        IDrawingResourceViewModel GetDrawingResourceViewModel(IDrawing drawing);
    }
}
