/*
 * Mutable record that carries one drawing through the presentation context.
 */
using Presentation.Contract.Context;
using Business.Contract.Model.Drawing;

namespace Presentation.Implementation.Context
{
    public record DrawingContext : IDrawingContext
    {
        public IDrawing Drawing { get; set; }
    }
}
