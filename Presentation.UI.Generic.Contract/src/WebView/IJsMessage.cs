/*
 * Carries one message raised by page script, with its name and its data as a string.
 */
namespace Presentation.UI.Generic.Contract.WebView
{
    public interface IJsMessage
    {
        string Name { get; }
        string Data { get; }
    }
}
