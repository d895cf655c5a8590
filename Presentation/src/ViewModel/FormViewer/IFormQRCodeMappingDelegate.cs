/*
 * For a form, streams whether QR code mapping is enabled. It also runs an asynchronous scan that
 * maps values into the given field wrappers and returns the resulting fields.
 */
namespace Presentation.ViewModel.FormViewer
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Business.Contract.Model.Form;

    public interface IFormQRCodeMappingDelegate
    {
        IObservable<bool> IsQRCodeMappingEnabled(IForm form);

        Task<IEnumerable<FormFieldWrapper>> ScanAndMapValueAsync(IForm form, IEnumerable<FormFieldWrapper> formFields);
    }
}
