using Business.Contract.Model.Form;
using Business.Contract.Model.Process;

namespace Business.Contract.Service.Form
{
    /// <summary>
    ///     Contains form template information.
    /// </summary>
    public interface IFormTemplateInfoAggregate : IAggregate<IFormTemplate>
    {
        /// <summary>
        ///     Form template.
        /// </summary>
        IFormTemplate FormTemplate { get; }

        /// <summary>
        ///     Process template.
        /// </summary>
        IProcessTemplate ProcessTemplate { get; }
    }
}
