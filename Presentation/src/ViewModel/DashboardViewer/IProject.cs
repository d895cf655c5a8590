/*
 * Minimal project data for the dashboard viewer: id, code and display name.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    public interface IProject
    {
        string Id { get; }

        string Code { get; }

        string DisplayName { get; }
    }
}
