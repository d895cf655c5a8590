/*
 * Disposable setter that picks and sets a value for the current field wrapper, given all field
 * wrappers, and asynchronously reports a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Presentation.ViewModel.FormViewer;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public interface IFieldPickerSetter : IDisposable
    {
        Task<bool> PickAndSetAsync(
            FormFieldWrapper currentFieldWrapper,
            IEnumerable<FormFieldWrapper> allFieldWrappers);
    }
}
