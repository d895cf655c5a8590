/*
 * Returns the issue's current status history entry: the newest by received date, with a missing
 * received date ranking newest and ties broken by creation date. Returns null for a null issue or
 * an issue with no histories.
 */
using System.Linq;
using Business.Service.ItemStatus;
using Data.RealmDatabase.Model.Issue;

namespace Business.Implementation.Service.ItemStatus
{
	internal class RealmIssueStatusEvaluator : IRealmIssueStatusEvaluator
	{
		public RealmIssueStatusHistory EvaluateStatus(RealmIssue issue)
		{
			if (issue == null)
				return null;

			var status = issue.StatusHistories
				.ToList()
				.OrderByDescending(x => x.ReceivedDate ?? System.DateTimeOffset.MaxValue)
				.ThenByDescending(x => x.CreatedDate).FirstOrDefault();
			return status;
		}
	}
}
