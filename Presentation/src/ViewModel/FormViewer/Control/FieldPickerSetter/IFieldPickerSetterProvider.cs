/*
 * Returns the field picker setter to use for a given form field template.
 */
using Business.Contract.Model.Form.Field;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public interface IFieldPickerSetterProvider
    {
        IFieldPickerSetter GetFieldPickerSetter(IFormFieldTemplate fieldTemplate);
    }
}
