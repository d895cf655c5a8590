/*
 * Base issue history field, exposing only an action command.
 */
using System.Windows.Input;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.History
{
    public interface IFieldViewModel
    {
        ICommand ActionCommand { get; }
    }
}
