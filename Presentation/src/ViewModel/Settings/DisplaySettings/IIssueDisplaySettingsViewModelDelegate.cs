/*
 * Builds an issue summary preview for the given display settings, optionally for a subcategory,
 * which defaults to null.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Presentation.ViewModel.Issue.Summary;

namespace Presentation.ViewModel.Settings.DisplaySettings
{
    public interface IIssueDisplaySettingsViewModelDelegate
    {
        Task<IssueSummaryViewModel> GetPreviewViewModelAsync(
            IIssueDisplaySettings issueDisplaySettings,
            ISubcategory subcategory = null
        );
    }
}
