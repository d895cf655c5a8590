/*
 * Minimal team data for the dashboard viewer: id, code and name.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    public interface ITeam
    {
        string Id { get; }

        string Code { get; }

        string Name { get; }
    }
}
