using Presentation.ViewModel.Item.Summary;

namespace Presentation.ViewModel.Issue.Summary
{
    /// <summary>
    /// Which fields an issue summary shows.
    /// </summary>
    public interface IIssueDisplaySettings : IItemDisplaySettings
    {
    }
}
