/*
 * Mutable record that pairs a drawing with a location. Equality compares both values.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Context
{
    public record LocationContext : ILocationContext
    {
        public IDrawing Drawing { get; set; }
        public ILocation Location { get; set; }
    }
}
