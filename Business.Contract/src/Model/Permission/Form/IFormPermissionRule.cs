using Business.Contract.Model.Form;

namespace Business.Contract.Model.Permission.Form
{
    /// <summary>
    /// A permission rule on forms.
    /// </summary>
    public interface IFormPermissionRule : IPermissionRule<IForm, FormPermissionAction>
    {
    }
}
