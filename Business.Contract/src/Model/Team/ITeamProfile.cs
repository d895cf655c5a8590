/*
 * Titled team profile entity with creation and receipt timestamps.
 */
using System;

namespace Business.Contract.Model.Team
{
    public interface ITeamProfile : IEntity
    {
        string Title { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
