/*
 * Process profile entity with title, code, digits string and tags, linked to a process template by
 * code, flagged when current, with creation and receipt timestamps.
 */
using Business.Contract.Model.Category;
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Process
{
    public interface IProcessProfile : IEntity, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        bool IsCurrent { get; }
        string ProcessTemplateCode { get; }
        string Title { get; }
        string Code { get; }
        string Digits { get; }
        IReadOnlyCollection<string> Tags { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
