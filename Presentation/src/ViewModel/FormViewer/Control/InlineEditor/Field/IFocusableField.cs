/*
 * Field whose focus flag can be read and written, with change notification.
 */
using System.ComponentModel;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public interface IFocusableField : INotifyPropertyChanged
    {
        bool IsFocused { get; set; }
    }
}
