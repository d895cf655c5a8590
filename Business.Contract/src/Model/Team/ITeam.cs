/*
 * Team entity with name, initials, code, description, profile and tags; Current marks whether it
 * is the current team, with creation and receipt timestamps.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Team
{
    public interface ITeam : IEntity
    {
        bool Current { get; }
        string Description { get; }
        string Initials { get; }
        string Name { get; }
        string Code { get; }
        ITeamProfile TeamProfile { get; }
        IReadOnlyCollection<string> Tags { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
