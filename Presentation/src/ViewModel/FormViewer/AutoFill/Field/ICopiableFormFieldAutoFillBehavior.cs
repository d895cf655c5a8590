/*
 * Auto-fill behavior for a copiable field, with change notification. It reports whether the
 * original value is kept, offers a bool-taking command to set that flag, and attempts the copy
 * asynchronously, returning whether it succeeded.
 */
using System.ComponentModel;
using System.Reactive;
using System.Threading.Tasks;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public interface ICopiableFormFieldAutoFillBehavior : INotifyPropertyChanged, IFormFieldAutoFillBehavior
    {
        bool KeepOriginalValue { get; }
        ReactiveCommand<bool, Unit> SetKeepOriginalValueCommand { get; }
        Task<bool> TrySetCopiedValueAsync();
    }
}
