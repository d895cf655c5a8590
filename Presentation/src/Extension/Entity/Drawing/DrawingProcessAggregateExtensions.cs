/*
 * Turns a drawing-process aggregate into presentation contexts, copying its Drawing, Location and
 * Process. Each call builds a new context object.
 */
namespace Presentation.Extension.Entity.Drawing
{
    using Business.Contract.Service.Drawing;

    using Presentation.Contract.Context;
    using Presentation.Implementation.Context;

    public static class DrawingProcessAggregateExtensions
    {
        public static IProcessContext ToProcessContext(this IDrawingProcessAggregate aggregate)
        {
            return new ProcessContext() { Drawing = aggregate.Drawing, Location = aggregate.Location, Process = aggregate.Process };
        }
        
        /// <summary>
        /// Same as ToProcessContext, plus LatestVirtualStatus, which comes from the aggregate's
        /// LatestProcessVirtualStatus, for consumers that need the process's latest virtual status.
        /// </summary>
        public static IProcessWithStatusContext ToProcessWithStatusContext(this IDrawingProcessAggregate aggregate)
        {
            return new ProcessWithStatusContext()
            {
                Drawing = aggregate.Drawing,
                Location = aggregate.Location,
                Process = aggregate.Process,
                LatestVirtualStatus = aggregate.LatestProcessVirtualStatus
            };
        }
    }
}
