/*
 * Sorts process contexts so that processes without a terminal latest status come first. Within
 * each group, newer received dates come first, with unreceived processes first of all, and
 * creation date breaks ties.
 */
using System.Collections.Generic;
using System.Linq;
using Presentation.Contract.Context;
using Presentation.Contract.Sorter;

namespace Presentation.Implementation.Presentation.Sorter.Process
{
    public class ProcessContextSorter : ISorter<IProcessContext>, ISorter<IProcessWithStatusContext>
    {
        public IEnumerable<IProcessContext> Sort(IEnumerable<IProcessContext> values)
        {
            // The key is 0 for terminal and 1 for anything else, sorted descending; contexts
            // without status information count as non-terminal, and a null ReceivedDate becomes
            // MaxValue so it sorts ahead of every real date.
            return values.OrderByDescending(ctx => ctx is IProcessWithStatusContext procWithStatus && (procWithStatus.LatestVirtualStatus?.IsTerminal ?? false) ? 0 : 1)
                         .ThenByDescending(ctx => ctx.Process.ReceivedDate ?? System.DateTimeOffset.MaxValue)
                         .ThenByDescending(ctx => ctx.Process.CreatedDate).ToList();
        }

        public IEnumerable<IProcessWithStatusContext> Sort(IEnumerable<IProcessWithStatusContext> values)
        {
            return values.OrderByDescending(ctx => ctx.LatestVirtualStatus?.IsTerminal ?? false ? 0 : 1)
                         .ThenByDescending(ctx => ctx.Process.ReceivedDate ?? System.DateTimeOffset.MaxValue)
                         .ThenByDescending(ctx => ctx.Process.CreatedDate).ToList();
        }
    }
}
