/*
 * Aggregate of a user with a sequence of that user's teams. GetAllUsersWithTeamAsync returns
 * these.
 */
using System.Collections.Generic;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;

namespace Business.Contract.Service.User
{
    public interface IUserAggregate : IAggregate<Model.User.IUser>
    {
        Model.User.IUser User { get; }

        IEnumerable<ITeam> Teams { get; }
    }
}
