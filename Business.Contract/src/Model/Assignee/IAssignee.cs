/*
 * Assignment entity that pairs one team with a read-only collection of users, and adds
 * synchronization state and the creating user and team.
 */
using System.Collections.Generic;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Contract.Model.Assignee
{
    public interface IAssignee : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        ITeam Team { get; }
        IReadOnlyCollection<IUser> Users { get; }
    }
}
