/*
 * Text history field whose text is wrapped in a state, plus a multi-line flag.
 */
using Business.Contract.Model.Form.Field;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface ITextValueFieldViewModel : IFieldViewModel
    {
        IState<string> TextState { get; }
        bool IsMultiLine { get; }
    }
}
