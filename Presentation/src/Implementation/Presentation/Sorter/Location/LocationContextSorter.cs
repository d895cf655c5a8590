/*
 * Orders location contexts alphabetically by location title; a context with no location has a null
 * key, which the default string comparer places first.
 */
using System.Collections.Generic;
using System.Linq;
using Presentation.Contract.Context;
using Presentation.Contract.Sorter;

namespace Presentation.Implementation.Presentation.Sorter.Location
{
    public class LocationContextSorter : ISorter<ILocationContext>
    {
        public IEnumerable<ILocationContext> Sort(IEnumerable<ILocationContext> values)
            => values.OrderBy(ctx => ctx.Location?.Title).ToList();
    }
}
