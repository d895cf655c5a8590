/*
 * Base field change entry: its field template property, a synchronized flag and an action command.
 */
using System.Windows.Input;

namespace Presentation.ViewModel.Issue.History
{
    public interface IFieldChangeViewModel
    {
        string FieldTemplateProperty { get; }
        bool IsSynchronized { get; }
        public ICommand ActionCommand { get; }
    }
}
