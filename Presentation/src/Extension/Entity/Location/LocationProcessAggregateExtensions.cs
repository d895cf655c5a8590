/*
 * Turns a location-process aggregate into process contexts with drawing, location and process,
 * optionally adding the aggregate's latest virtual process status.
 */
using Business.Contract.Service.Location;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;

namespace Presentation.Extension.Entity.Location
{
    public static class LocationProcessAggregateExtensions
    {
        public static IProcessContext ToProcessContext(this ILocationProcessAggregate aggregate) =>
            new ProcessContext
            {
                Drawing = aggregate.Drawing,
                Location = aggregate.Location,
                Process = aggregate.Process
            };

        /// <summary>
        /// Sets the same three members as ToProcessContext plus LatestProcessVirtualStatus, which
        /// is mapped to the context's LatestVirtualStatus. The plain variant leaves that status
        /// out.
        /// </summary>
        public static IProcessWithStatusContext ToProcessWithStatusContext(this ILocationProcessAggregate aggregate) =>
            new ProcessWithStatusContext
			{
				Drawing = aggregate.Drawing,
				Location = aggregate.Location,
				Process = aggregate.Process,
                LatestVirtualStatus = aggregate.LatestProcessVirtualStatus
			};
    }
}
