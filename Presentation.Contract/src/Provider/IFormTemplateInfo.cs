using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface represents form template info, which is basically a form template accompanied by form statuses.
    /// </summary>
    public interface IFormTemplateInfo : IItemTemplateInfo<IFormTemplate, IFormStatus>
    {
        /// <summary>
        /// Gets process template's id that is used to open forms for this specific template.
        /// </summary>
        string ProcessTemplateId { get; }
    }
}
