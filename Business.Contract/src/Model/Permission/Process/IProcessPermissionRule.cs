using Business.Contract.Model.Process;

namespace Business.Contract.Model.Permission.Process
{
    /// <summary>
    /// A permission rule on processs.
    /// </summary>
    public interface IProcessPermissionRule : IPermissionRule<IProcess, ProcessPermissionAction>
    {
    }
}
