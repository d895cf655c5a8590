/*
 * Mutable options for the form viewer; the field template to focus on defaults to null.
 */
using Business.Contract.Model.Form.Field;
using Presentation.Contract.Context;

namespace Presentation.ViewModel.FormViewer
{
    public struct FormViewerOptions
    {
        public IFormFieldTemplate FormFieldTemplateToFocusOn
        {
            get;
            set;
        }
    }
}
