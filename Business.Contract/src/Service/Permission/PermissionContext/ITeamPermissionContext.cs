/*
 * Permission context that adds the team under check to project and user.
 */
using Business.Contract.Model.Team;

namespace Business.Contract.Service.Permission.PermissionContext
{
    public interface ITeamPermissionContext : IPermissionContext
    {
        ITeam Team { get; }
    }
}
