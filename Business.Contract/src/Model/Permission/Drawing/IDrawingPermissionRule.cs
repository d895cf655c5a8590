using Business.Contract.Model.Drawing;

namespace Business.Contract.Model.Permission.Drawing
{
    /// <summary>
    /// A permission rule on drawings.
    /// </summary>
    public interface IDrawingPermissionRule : IPermissionRule<IDrawing, DrawingPermissionAction>
    {
    }
}
