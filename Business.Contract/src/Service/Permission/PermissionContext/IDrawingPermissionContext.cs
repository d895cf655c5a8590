/*
 * Permission context that adds the drawing under check to project and user.
 */
using Business.Contract.Model.Drawing;

namespace Business.Contract.Service.Permission.PermissionContext
{
    public interface IDrawingPermissionContext : IPermissionContext
    {
        IDrawing Drawing { get; }
    }
}
