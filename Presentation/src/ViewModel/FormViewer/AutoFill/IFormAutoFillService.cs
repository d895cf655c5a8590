/*
 * Asynchronously auto-fills the given field wrappers of a form within a process and returns a
 * sequence of field wrappers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;

namespace Presentation.ViewModel.FormViewer.AutoFill
{
    public interface IFormAutoFillService
    {
        Task<IEnumerable<FormFieldWrapper>> AutoFillFieldsAsync(
            IProcess process,
            IForm form,
            IEnumerable<FormFieldWrapper> formFields);
    }
}
