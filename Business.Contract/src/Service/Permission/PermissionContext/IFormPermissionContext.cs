/*
 * Permission context for a form. It adds the form and the latest entry of its status history to
 * the base project and user.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;

namespace Business.Contract.Service.Permission.PermissionContext
{
    public interface IFormPermissionContext : IPermissionContext
    {
        IForm Form { get; }
        IFormStatusHistory FormLatestFormStatusHistory { get; }
    }
}
