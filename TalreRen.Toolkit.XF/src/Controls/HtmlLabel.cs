/*
 * Extends the Xamarin.Forms Label with a bindable string property, HtmlText, which is held in the
 * bindable-property store.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
        }

        #region Public Properties

        /// <summary>
        /// Defaults to null and binds OneWay, so a bound source updates the label but not back.
        /// </summary>
        public static readonly BindableProperty HtmlTextProperty =
            BindableProperty.Create(
                "HtmlText",
                typeof(string),
                typeof(HtmlLabel),
                default(string),
                BindingMode.OneWay);
        /// <summary>
        /// Uses GetValue and SetValue so bindings and styles see changes.
        /// </summary>
        public string HtmlText
        {
            get => (string)GetValue(HtmlTextProperty);
            set => SetValue(HtmlTextProperty, value);
        }
        #endregion
    }
}
