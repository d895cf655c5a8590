/*
 * Defines the exception for web-view rendering failures, whose only constructor takes a message
 * and the inner exception behind it.
 */
namespace Presentation.UI.Generic.Contract.WebView
{
    public class WebViewRenderingException : System.Exception
    {
        public WebViewRenderingException(string message, System.Exception innerException)
            :base(message, innerException)
        {
        }
    }
}
