/*
 * Turns a location-issue aggregate into issue contexts: one with drawing, location and issue, and
 * one that also carries the aggregate's latest issue status.
 */
using Business.Contract.Service.Location;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;

namespace Presentation.Extension.Entity.Location
{
    public static class LocationIssueAggregateExtensions
    {
        public static IIssueContext ToIssueContext(this ILocationIssueAggregate aggregate) => 
            new IssueContext
            {
                Drawing = aggregate.Drawing,
                Location = aggregate.Location,
                Issue = aggregate.Issue
            };

        /// <summary>
        /// Use this variant when the latest status is needed, because the plain ToIssueContext
        /// drops LatestIssueStatus.
        /// </summary>
        public static IIssueWithStatusContext ToIssueWithStatusContext(this ILocationIssueAggregate aggregate) =>
            new IssueWithStatusContext
			{
				Drawing = aggregate.Drawing,
				Location = aggregate.Location,
				Issue = aggregate.Issue,
                LatestStatus = aggregate.LatestIssueStatus
			};
    }
}
