/*
 * Input method that receives text pushed in through SetText.
 */
namespace Presentation.ViewModel.Common.InputMethod
{
    public interface ITextInputMethod : IInputMethod
    {
        void SetText(string text);
    }
}
