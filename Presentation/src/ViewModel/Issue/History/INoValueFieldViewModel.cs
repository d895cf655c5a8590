/*
 * Issue history field with no value to show, exposing a font-based icon besides its action
 * command.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Presentation.Contract.Icon;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.History
{
    public interface INoValueFieldViewModel : IFieldViewModel
    {
        IFontBasedIcon Icon { get; }
    }
}
