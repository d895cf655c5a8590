/*
 * Exposes the drawing that a presentation context is working with.
 */
using Business.Contract.Model.Drawing;

namespace Presentation.Contract.Context
{
    public interface IDrawingContext
    {
        IDrawing Drawing { get; }
    }
}
