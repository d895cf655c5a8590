/*
 * Binds the generic permission rule to forms and FormPermissionAction, and the id goes straight to
 * the base.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Permission.Form;

namespace Business.Model.Entity.Permission.Form
{
  internal class FormPermissionRule:AbstractPermissionRule<IForm,FormPermissionAction>,IFormPermissionRule
  {
    public FormPermissionRule(string id) : base(id)
    {
    }
  }
}
