/*
 * Shows a checkbox state as a font icon on the CheckboxLabel that it inherits from
 * BaseCheckboxView. IsChecked, CheckedIcon and CheckedIconColor are bindable properties. A change
 * to any of them reaches OnPropertyChanged, which calls UpdateCheckboxIcon to repaint the label.
 */
using TalreRen.Toolkit.XF.Extensions.Views;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public class CheckboxView : BaseCheckboxView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckboxView));
        public static readonly BindableProperty CheckedIconProperty = BindableProperty.Create(nameof(CheckedIcon), typeof(FontIcon), typeof(CheckboxView));
        public static readonly BindableProperty CheckedIconColorProperty = BindableProperty.Create(nameof(CheckedIconColor), typeof(Color), typeof(CheckboxView));

        #region Properties
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public FontIcon CheckedIcon
        {
            get { return (FontIcon)GetValue(CheckedIconProperty); }
            set { SetValue(CheckedIconProperty, value); }
        }

        public Color CheckedIconColor
        {
            get { return (Color)GetValue(CheckedIconColorProperty); }
            set { SetValue(CheckedIconColorProperty, value); }
        }
        #endregion

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only these three properties cause a repaint. Every other change goes only to the
            // base handler, which always runs first.
            if (propertyName == CheckedIconColorProperty.PropertyName ||
                propertyName == CheckedIconProperty.PropertyName ||
                propertyName == IsCheckedProperty.PropertyName)
            {
                UpdateCheckboxIcon();
            }
        }

        private void UpdateCheckboxIcon()
        {
            // Until CheckboxLabel exists there is nothing to paint, so the change is dropped here
            // instead of throwing.
            if (CheckboxLabel == null) return;
            // The color is set even when the box is unchecked. With IsChecked false the icon
            // becomes null, so unchecking passes null to SetFontIcon.
            CheckboxLabel.TextColor = CheckedIconColor;
            FontIcon icon = IsChecked ? CheckedIcon : null;
            CheckboxLabel.SetFontIcon(icon);
        }
    }
}
