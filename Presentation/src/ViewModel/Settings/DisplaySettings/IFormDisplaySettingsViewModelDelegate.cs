/*
 * Builds a form summary preview for the given display settings, optionally using a form template,
 * which defaults to null.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Presentation.ViewModel.Form.Summary;

namespace Presentation.ViewModel.Settings.DisplaySettings
{
    public interface IFormDisplaySettingsViewModelDelegate
    {
        Task<FormSummaryViewModel> GetPreviewViewModelAsync(
            IFormDisplaySettings formDisplaySettings,
            IFormTemplate formTemplate = null
        );
    }
}
