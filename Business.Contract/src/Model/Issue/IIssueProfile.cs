/*
 * Issue profile entity carrying an issue template code, its own code and title, a Digits string,
 * an IsCurrent flag, tags and timestamps.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Issue
{
    public interface IIssueProfile : IEntity, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        String IssueTemplateCode { get; }
        String Title { get; }
        String Code { get; }
        String Digits { get; }
        Boolean IsCurrent { get; }
        IReadOnlyCollection<String> Tags { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
