/*
 * Permission context that adds the process under check to project and user.
 */
using Business.Contract.Model.Process;

namespace Business.Contract.Service.Permission.PermissionContext
{
    public interface IProcessPermissionContext : IPermissionContext
    {
        IProcess Process { get; }
    }
}
