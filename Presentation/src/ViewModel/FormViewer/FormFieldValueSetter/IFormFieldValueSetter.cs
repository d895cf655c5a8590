/*
 * Generic setter for a form field value of type TFormFieldValue. SetFieldValueAsync writes a value
 * and ClearFieldValueAsync clears it; both take the form, the target field wrapper, all field
 * wrappers and data input info, and both return a bool asynchronously. Computation info and an
 * IFormFieldValueSetterSession are optional and default to null. The session type collects field
 * history info and commits it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public interface IFormFieldValueSetter<TFormFieldValue>
    {
        Task<bool> SetFieldValueAsync(
            IForm form,
            FormFieldWrapper formField,
            IEnumerable<FormFieldWrapper> allFormFields,
            TFormFieldValue value,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo = null,
            IFormFieldValueSetterSession formFieldValueSetterSession = null
        );

        Task<bool> ClearFieldValueAsync(
            IForm form,
            FormFieldWrapper formField,
            IEnumerable<FormFieldWrapper> allFormFields,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo = null,
            IFormFieldValueSetterSession formFieldValueSetterSession = null
        );
    }
}
