/*
 * Mutable record that groups a drawing, a location and a process. Record equality compares all
 * three values.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Context
{
    public record ProcessContext : IProcessContext
    {
        public IDrawing Drawing { get; set; }
        public ILocation Location { get; set; }
        public IProcess Process { get; set; }
    }
}
