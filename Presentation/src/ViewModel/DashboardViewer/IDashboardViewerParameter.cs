/*
 * Values the dashboard viewer loads with: API base URL, access token, OAuth client id, and the
 * current project, user and teams. These use the viewer's own IProject, IUser and ITeam, not
 * business models.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    using System.Collections.Generic;

    public interface IDashboardViewerParameter
    {
        string ApiBaseUrl { get; }

        string DashboardAccessToken { get; }

        string OAuthClientId { get; }

        IProject CurrentProject { get; }

        IUser CurrentUser { get; }
        
        IEnumerable<ITeam> CurrentUserTeams { get; }
    }
}
