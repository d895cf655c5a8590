/*
 * Entity that also exposes the team recorded as its creator.
 */
using Business.Contract.Model.Team;

namespace Business.Contract.Model
{
    public interface ICreatedByTeamEntity : IEntity
    {
        ITeam CreatedByTeam { get; }
    }
}
