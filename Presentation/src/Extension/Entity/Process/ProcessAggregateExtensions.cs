/*
 * Copies a process aggregate's drawing, location and process into a new ProcessContext, matching
 * what ToProcessContext builds from a location-process aggregate.
 */
using Business.Contract.Service.Process;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;

namespace Presentation.Extension.Entity.Process
{
	public static class ProcessAggregateExtensions
	{
		public static IProcessContext ToProcessContext(this IProcessAggregate aggregate) =>
			new ProcessContext
			{
                Drawing = aggregate.Drawing,
                Location = aggregate.Location,
                Process = aggregate.Process
            };
	}
}
