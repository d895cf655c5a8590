/*
 * Looks up a team by identifier, lists all teams and lists the users of a team, all
 * asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Team
{
    public interface ITeamService
    {
        Task<ITeam> GetTeamFromIdAsync(string teamId);

        Task<IEnumerable<ITeam>> GetAllTeamsAsync();

        Task<IEnumerable<IUser>> GetUsersOfTeamAsync(ITeam team);
    }
}
