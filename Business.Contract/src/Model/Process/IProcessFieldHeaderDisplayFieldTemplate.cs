/*
 * Process header display element that shows a form field template, together with the code of a
 * form template.
 */
using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Preset;

namespace Business.Contract.Model.Process
{
    public interface IProcessFieldHeaderDisplayFieldTemplate : IProcessHeaderDisplayFieldTemplate, IFieldHeaderDisplayFieldTemplate<Form.Field.IFormFieldTemplate>
    {
        string FormTemplateCode { get; }
    }
}
