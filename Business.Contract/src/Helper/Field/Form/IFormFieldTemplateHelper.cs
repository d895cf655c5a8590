using Business.Contract.Model.Form.Field;

namespace Business.Contract.Helper.Field.Form
{
    /// <summary>
    /// Reads and writes form field history values according to the field template.
    /// </summary>
    public interface IFormFieldTemplateHelper : IFieldTemplateHelper<IFormFieldTemplate, IFormFieldHistory>
    {
    }
}
