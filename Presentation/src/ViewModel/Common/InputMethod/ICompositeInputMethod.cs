/*
 * Input method grouping an ordered, read-only list of other input methods.
 */
namespace Presentation.ViewModel.Common.InputMethod
{
    using System.Collections.Generic;

    public interface ICompositeInputMethod : IInputMethod
    {
        IReadOnlyList<IInputMethod> InputMethods { get; }
    }
}
