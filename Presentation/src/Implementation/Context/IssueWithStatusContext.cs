/*
 * Adds the latest issue status to the issue context. A plain IssueContext never equals one of
 * these records.
 */
using Business.Contract.Model.Issue.Status;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Context
{
    public record IssueWithStatusContext : IssueContext, IIssueWithStatusContext
    {
        public IIssueStatus LatestStatus { get; set; }
    }
}
