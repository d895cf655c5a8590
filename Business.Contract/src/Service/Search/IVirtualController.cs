/*
 * Search-side entity that carries one team for the entity type given.
 */
using Business.Contract.Model;
using Business.Contract.Model.Team;

namespace Business.Contract.Service.Search
{
    public interface IVirtualController<TEntity> : IEntity where TEntity : IEntity
    {
        ITeam Team { get; }
    }
}
