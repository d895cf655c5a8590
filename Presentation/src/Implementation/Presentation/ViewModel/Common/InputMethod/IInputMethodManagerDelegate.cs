/*
 * Lets an owner choose the preferred input method from the available typed methods, and be told
 * which method was selected when the choice changes.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Common.InputMethod
{
    using System.Collections.Generic;

    using global::Presentation.ViewModel.Common.InputMethod;

    public interface IInputMethodManagerDelegate<TData>
    {
        IInputMethod<TData> GetPreferredInputMethod(IEnumerable<IInputMethod<TData>> inputMethods);

        void OnInputMethodChanged(IInputMethod<TData> selectedInputMethod);
    }
}
