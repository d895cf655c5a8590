/*
 * Synchronizable subscription record linking a user, attributed to a creating user and team.
 */
using Business.Contract.Model.User;

namespace Business.Contract.Model.Subscriber
{
    public interface ISubscriber : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        IUser User { get; }
    }
}
