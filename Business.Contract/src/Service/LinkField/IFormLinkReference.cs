using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Process;

namespace Business.Contract.Service.LinkField
{
    /// <summary>
    ///     Contains information about the link references of a form
    /// </summary>
    public interface IFormLinkReference : ILinkReference<IForm, IFormFieldTemplate>
    {
        /// <summary>
        ///     Parent process of the form.
        /// </summary>
        IProcess Process { get; }
    }
}
