/*
 * Copies an issue aggregate's drawing, location and issue into a new IssueContext, which is the
 * shape WithIssueContext takes.
 */
using Business.Contract.Service.Issue;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;

namespace Presentation.Extension.Entity.Issue
{
	public static class IssueAggregateExtensions
	{
		public static IIssueContext ToIssueContext(this IIssueAggregate aggregate) => 
			new IssueContext
			{
				Drawing = aggregate.Drawing,
				Location = aggregate.Location,
				Issue = aggregate.Issue
			};
	}
}
