/*
 * Orders issues so that those with a non-terminal or missing status come first and terminal ones
 * come last. Within each group, the newest received date comes first, and an issue with no
 * received date counts as MaxValue, so it ranks as newest. Ties are broken by the newest creation
 * date. In the first overload, only contexts that also carry a status can be terminal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Presentation.Contract.Context;
using Presentation.Contract.Sorter;

namespace Presentation.Implementation.Presentation.Sorter.Issue
{
  public class IssueContextSorter : ISorter<IIssueContext>, ISorter<IIssueWithStatusContext>
  {
    public IEnumerable<IIssueContext> Sort(IEnumerable<IIssueContext> values)
    {
      return values.OrderByDescending(ctx => ctx is IIssueWithStatusContext c && c.LatestStatus?.IsTerminal == true ? 0 : 1)
        .ThenByDescending(ctx => ctx.Issue.ReceivedDate ?? DateTimeOffset.MaxValue)
        .ThenByDescending(ctx => ctx.Issue.CreatedDate)
        .ToList();
    }

    public IEnumerable<IIssueWithStatusContext> Sort(IEnumerable<IIssueWithStatusContext> values)
    {
      return values.OrderByDescending(ctx => ctx.LatestStatus?.IsTerminal == true ? 0 : 1)
        .ThenByDescending(ctx => ctx.Issue.ReceivedDate ?? DateTimeOffset.MaxValue)
        .ThenByDescending(ctx => ctx.Issue.CreatedDate)
        .ToList();
    }
  }
}
