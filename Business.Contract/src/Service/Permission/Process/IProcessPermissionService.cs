using Business.Contract.Model.Process;
using Business.Contract.Model.Permission.Process;
using Business.Contract.Service.Permission.PermissionContext;

namespace Business.Contract.Service.Permission.Process
{
    /// <summary>
    /// Tells which actions the permission rules allow on processs.
    /// </summary>
    public interface IProcessPermissionService : IPermissionService<IProcessPermissionRule, IProcess, ProcessPermissionAction, IGlobalPermissionContext>
    {
    }
}
