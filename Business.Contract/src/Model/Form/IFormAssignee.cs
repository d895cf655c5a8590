using Business.Contract.Model.Assignee;

namespace Business.Contract.Model.Form
{
    /// <summary>
    /// The team and users a form is assigned to.
    /// </summary>
    public interface IFormAssignee : IAssignee
    {
    }
}
