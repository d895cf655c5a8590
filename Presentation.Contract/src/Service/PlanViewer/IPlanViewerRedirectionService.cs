using System.Threading.Tasks;

namespace Presentation.Contract.Service.PlanViewer
{
    /// <summary>
    /// This interface declares methods for plan viewer redirection service.
    /// </summary>
    public interface IPlanViewerRedirectionService
    {
        /// <summary>
        /// Displays the plan viewer page and navigates to the specified target.
        /// </summary>
        /// <param name="navigationInfo">Optional <see cref="NavigationInfo" /> for specifing the target</param>
        Task RedirectToPlanViewerAsync(NavigationInfo? navigationInfo = null);
    }
}
