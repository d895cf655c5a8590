/*
 * Search-side entity that carries one location tag string for an entity.
 */
using Business.Contract.Model;
using Business.Contract.Model.Team;

namespace Business.Contract.Service.Search
{
    public interface IVirtualLocationTag<TEntity> : IEntity where TEntity : IEntity
    {
        string Tag { get; }
    }
}
