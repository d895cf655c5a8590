/*
 * Builds a process summary preview for the given display settings, optionally for a subcategory,
 * which defaults to null.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Presentation.ViewModel.Process.Summary;

namespace Presentation.ViewModel.Settings.DisplaySettings
{
    public interface IProcessDisplaySettingsViewModelDelegate
    {
        Task<ProcessSummaryViewModel> GetPreviewViewModelAsync(
            IProcessDisplaySettings processDisplaySettings,
            ISubcategory subcategory = null
        );
    }
}
