using Business.Contract.Model.Drawing;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Service.Permission.PermissionContext;

namespace Business.Contract.Service.Permission.Drawing
{
    /// <summary>
    /// Tells which actions the permission rules allow on drawings.
    /// </summary>
    public interface IDrawingPermissionService : IPermissionService<IDrawingPermissionRule, IDrawing, DrawingPermissionAction, IGlobalPermissionContext>
    {
    }
}
