/*
 * Minimal user data for the dashboard viewer: id, email, display name and locale.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    public interface IUser
    {
        string Id { get; }

        string Email { get; }

        string DisplayName { get; }

        string Locale { get; }
    }
}
