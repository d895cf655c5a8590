/*
 * Tracks the last logged-in user, and looks up, lists and updates users. It also reads a user's
 * teams and reads or sets the default team.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Contract.Service.User
{
    public interface IUserService
    {
        Task<Model.User.IUser> GetLastLoggedInUserAsync();

        /// <summary>
        /// Returns a user value, which callers can keep as the marked last logged-in user.
        /// </summary>
        Task<Model.User.IUser> MarkUserAsLastLoggedInUserAsync(Model.User.IUser user);

        Task<Model.User.IUser> GetUserFromIdAsync(string userId);
        Task<IEnumerable<Model.User.IUser>> GetAllUsersAsync();
        /// <summary>
        /// Unlike GetAllUsersAsync, returns aggregates that also carry each user's teams.
        /// </summary>
        Task<IEnumerable<IUserAggregate>> GetAllUsersWithTeamAsync();

        Task<Model.User.IUser> UpdateUserAsync(Model.User.IUser user, UserUpdate update);

        Task<IEnumerable<ITeam>> GetUserTeamsAsync(Model.User.IUser user);

        Task<ITeam> GetUserDefaultTeamAsync(Model.User.IUser user);

        /// <summary>
        /// The default team is passed as an ITeam, such as one returned by GetUserTeamsAsync.
        /// </summary>
        Task SetUserDefaultTeamAsync(Model.User.IUser user, ITeam defaultTeam);
    }
}
