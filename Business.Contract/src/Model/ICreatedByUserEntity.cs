/*
 * Entity that also exposes the user recorded as its creator.
 */
using Business.Contract.Model.User;

namespace Business.Contract.Model
{
    public interface ICreatedByUserEntity : IEntity
    {
        IUser CreatedByUser { get; }
    }
}
