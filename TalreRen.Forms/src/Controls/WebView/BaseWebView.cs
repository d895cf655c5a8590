/*
 * Generic web view that holds a delegate of the chosen contract type in a bindable property.
 * Because the binding mode is OneWayToSource, a value set on the control is pushed out to the
 * bound source rather than read from it.
 */
using Xamarin.Forms;

namespace TalreRen.Forms.Controls.WebView
{
    public abstract class BaseWebView<TWebviewDelegate> : Xamarin.Forms.WebView
        where TWebviewDelegate : Presentation.UI.Generic.Contract.WebView.IWebViewDelegate
    {
        public static readonly BindableProperty WebViewDelegateProperty =
            BindableProperty.Create(nameof(WebviewDelegate), typeof(TWebviewDelegate), typeof(BaseWebView<TWebviewDelegate>), null, BindingMode.OneWayToSource);

        public TWebviewDelegate WebviewDelegate
        {
            get
            {
                return (TWebviewDelegate) GetValue(WebViewDelegateProperty);
            }
            set
            {
                SetValue(WebViewDelegateProperty, value);
            }
        }

        public BaseWebView()
        {
        }
    }
}
