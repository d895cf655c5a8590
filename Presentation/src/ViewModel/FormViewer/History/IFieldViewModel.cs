/*
 * Base form history field. Its label and action command are public, while the template and field
 * history are internal interface members that can be reached only from within the same assembly.
 */
using System.Windows.Input;
using Business.Contract.Model.Form.Field;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface IFieldViewModel
    {
        internal IFormFieldTemplate FormFieldTemplate { get; }
        internal IFormFieldHistory FormFieldHistory { get; }
        string FieldLabel { get; }
        ICommand ActionCommand { get; }
    }
}
