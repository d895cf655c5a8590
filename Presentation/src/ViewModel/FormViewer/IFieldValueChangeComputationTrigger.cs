/*
 * Computation trigger raised by field edits, listing the form fields that were modified.
 */
namespace Presentation.ViewModel.FormViewer
{
    using System.Collections.Generic;

    public interface IFieldValueChangeComputationTrigger : IComputationTrigger
    {
        IEnumerable<FormFieldWrapper> ModifiedFormFields { get; }
    }
}
