using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Presentation.Contract.Formatter.CreatedBy
{
    public interface ICreatedByFormatter
    {
        /// <summary>
        /// Combines the user and their team into one label.
        /// </summary>
        string Format(IUser user, ITeam team);
    }
}

namespace Presentation.Contract.Formatter.CreatedBy
{
    public interface ICreatedByFormatter<TEntity>
    {
        /// <summary>
        /// Gives the creator label of an entity.
        /// </summary>
        string Format(TEntity entity);
    }
}
