/*
 * Copies a location aggregate's drawing and location into a new LocationContext. Unlike the issue
 * and process variants, no child entity is set.
 */
using Business.Contract.Service.Location;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;

namespace Presentation.Extension.Entity.Location
{
    public static class LocationAggregateExtensions
    {       
        public static ILocationContext ToLocationContext(this ILocationAggregate aggregate) => 
            new LocationContext 
            {
                Drawing = aggregate.Drawing,
                Location = aggregate.Location
            };
    }
}
