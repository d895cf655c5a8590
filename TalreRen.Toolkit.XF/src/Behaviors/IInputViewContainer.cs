/*
 * Contract for an object that exposes the InputView it holds.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public interface IInputViewContainer
    {
        InputView InputView { get; }
    }
}
