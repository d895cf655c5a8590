/*
 * Binds the generic permission rule to drawings and DrawingPermissionAction, passing only the id
 * to the base.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Permission.Drawing;

namespace Business.Model.Entity.Permission.Drawing
{
  internal class DrawingPermissionRule:AbstractPermissionRule<IDrawing,DrawingPermissionAction>,IDrawingPermissionRule
  {
    public DrawingPermissionRule(string id) : base(id)
    {
    }
  }
}
