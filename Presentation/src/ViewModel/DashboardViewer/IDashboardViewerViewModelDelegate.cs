/*
 * Delegate that asynchronously supplies the dashboard viewer's default mode and its load
 * parameters.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    using System.Threading.Tasks;

    public interface IDashboardViewerViewModelDelegate
    {
        Task<DashboardMode> GetDefaultDashboardModeAsync();

        Task<IDashboardViewerParameter> LoadParameterAsync();
    }
}
