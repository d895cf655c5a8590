/*
 * Carries the text description of an error that is passed to a script-evaluation callback.
 */
namespace Presentation.UI.Generic.Contract.WebView
{
    public interface ICallbackError
    {
        string Description { get; }
    }
}
