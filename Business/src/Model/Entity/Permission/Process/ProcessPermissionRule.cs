/*
 * Binds the generic permission rule to processes and ProcessPermissionAction, passing only the id
 * to the base.
 */
using Business.Contract.Model.Process;
using Business.Contract.Model.Permission.Process;

namespace Business.Model.Entity.Permission.Process
{
  internal class ProcessPermissionRule:AbstractPermissionRule<IProcess,ProcessPermissionAction>,IProcessPermissionRule
  {
    public ProcessPermissionRule(string id) : base(id)
    {
    }
  }
}
