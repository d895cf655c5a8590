/*
 * Chooses the drawing coordinates at which a process from a process context is plotted.
 */
namespace Presentation.Extension.Context
{

    using Common.Drawing;

    using Presentation.Contract.Context;

    public static class IProcessContextExtensions
    {
        public static PointD GetItemPlottableCoordinates(this IProcessContext processContext)
        {
            // A null context gives default(PointD). If the process display template has
            // CustomPositioning set, the process's own coordinates win. Otherwise the location's
            // coordinates apply, with the process's coordinates used when Location is null.
            return processContext == null
                       ? default
                       : processContext.Process.ProcessTemplate.ProcessDisplayTemplate.CustomPositioning
                             ? processContext.Process.Coordinates
                             : processContext.Location?.Coordinates ?? processContext.Process.Coordinates;
        }
    }
}
