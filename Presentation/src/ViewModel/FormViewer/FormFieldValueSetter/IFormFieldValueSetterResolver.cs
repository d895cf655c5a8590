/*
 * Returns the value setter for a form field template. The caller picks the value type through the
 * generic parameter TFormFieldValue, so a single template can be asked for setters of different
 * value types.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Resource;
using Business.Contract.Service;
using Business.Contract.Service.Form;
using Presentation.Contract.Context;
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public interface IFormFieldValueSetterResolver
    {
        IFormFieldValueSetter<TFormFieldValue> GetFormFieldValueSetter<TFormFieldValue>(
            IFormFieldTemplate fieldTemplate);
    }
}
