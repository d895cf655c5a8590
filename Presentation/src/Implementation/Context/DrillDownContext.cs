/*
 * Mutable record that groups a drawing, a location and a drill-down. Being a record, instances
 * compare equal when these values match.
 */
using Business.Contract.Model.DrillDown;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Context
{
    public record DrillDownContext : IDrillDownContext
    {
        public IDrawing Drawing { get; set; }
        public ILocation Location { get; set; }
        public IDrillDown DrillDown { get; set; }
    }
}
