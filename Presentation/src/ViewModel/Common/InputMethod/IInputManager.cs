/*
 * Exposes the input method currently marked as preferred.
 */
namespace Presentation.ViewModel.Common.InputMethod
{
    public interface IInputManager
    {
        IInputMethod PreferredInputMethod { get; }
    }
}
