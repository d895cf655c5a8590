/*
 * Search-side entity tying an entity to a team and a list of user identifiers.
 */
using System.Collections.Generic;
using Business.Contract.Model;
using Business.Contract.Model.Team;

namespace Business.Contract.Service.Search
{
    public interface IVirtualAssignee<TEntity> : IEntity where TEntity : IEntity
    {
        ITeam Team { get; }
        IList<string> UserIds { get; }
    }
}
