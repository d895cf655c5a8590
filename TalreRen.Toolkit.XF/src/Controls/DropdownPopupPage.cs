/*
 * A popup page that keeps its content view's margin equal to PopupContentMargin. Whenever the
 * Content or that margin changes, the margin is copied onto the current content.
 */
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public class DropdownPopupPage : PopupPage, IPopupPage
    {
        public static readonly BindableProperty PopupContentMarginProperty
            = BindableProperty.Create(nameof(PopupContentMargin), typeof(Thickness), typeof(DropdownPopupPage));

        public Thickness PopupContentMargin
        {
            get => (Thickness)GetValue(PopupContentMarginProperty);
            set => SetValue(PopupContentMarginProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Both triggers are needed: newly assigned Content would otherwise lack the margin set
            // earlier. A null Content is skipped until one is assigned.
            if (propertyName == ContentProperty.PropertyName || propertyName == PopupContentMarginProperty.PropertyName)
            {
                this.UpdateContentMargin();
            }
        }

        private void UpdateContentMargin()
        {
            if(this.Content is not null)
            {
                this.Content.Margin = this.PopupContentMargin;
            }
        }
    }
}
