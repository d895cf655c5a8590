using Business.Contract.Model.Form;
using Business.Contract.Service.Assignee;

namespace Business.Contract.Service.Form
{
    /// <summary>
    /// Reads, follows and sets the assignee of a form.
    /// </summary>
    public interface IFormAssigneeService : IAssigneeService<IForm, IFormAssignee>
    {
    }
}
