/*
 * Shows a three-way pass, fail or not-applicable value as a font icon on the CheckboxLabel
 * inherited from BaseCheckboxView. Each state has its own bindable icon and color, and Value
 * selects which pair is shown. Changing Value or any of the six icon and color properties reaches
 * OnPropertyChanged, which calls UpdateCheckboxIcon to repaint the label with the pair for the
 * current state.
 */
using TalreRen.Toolkit.XF.Extensions.Views;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public class PassFailNACheckboxView : BaseCheckboxView
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(PassFailNA), typeof(PassFailNACheckboxView));
        public static readonly BindableProperty PassIconProperty = BindableProperty.Create(nameof(PassIcon), typeof(FontIcon), typeof(PassFailNACheckboxView));
        public static readonly BindableProperty PassIconColorProperty = BindableProperty.Create(nameof(PassIconColor), typeof(Color), typeof(PassFailNACheckboxView));
        public static readonly BindableProperty FailIconProperty = BindableProperty.Create(nameof(FailIcon), typeof(FontIcon), typeof(PassFailNACheckboxView));
        public static readonly BindableProperty FailIconColorProperty = BindableProperty.Create(nameof(FailIconColor), typeof(Color), typeof(PassFailNACheckboxView));
        public static readonly BindableProperty NAIconProperty = BindableProperty.Create(nameof(NAIcon), typeof(FontIcon), typeof(PassFailNACheckboxView));
        public static readonly BindableProperty NAIconColorProperty = BindableProperty.Create(nameof(NAIconColor), typeof(Color), typeof(PassFailNACheckboxView));

        #region Properties
        public PassFailNA Value
        {
            get { return (PassFailNA)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public FontIcon PassIcon
        {
            get { return (FontIcon)GetValue(PassIconProperty); }
            set { SetValue(PassIconProperty, value); }
        }

        public Color PassIconColor
        {
            get { return (Color)GetValue(PassIconColorProperty); }
            set { SetValue(PassIconColorProperty, value); }
        }

        public FontIcon FailIcon
        {
            get { return (FontIcon)GetValue(FailIconProperty); }
            set { SetValue(FailIconProperty, value); }
        }

        public Color FailIconColor
        {
            get { return (Color)GetValue(FailIconColorProperty); }
            set { SetValue(FailIconColorProperty, value); }
        }

        public FontIcon NAIcon
        {
            get { return (FontIcon)GetValue(NAIconProperty); }
            set { SetValue(NAIconProperty, value); }
        }

        public Color NAIconColor
        {
            get { return (Color)GetValue(NAIconColorProperty); }
            set { SetValue(NAIconColorProperty, value); }
        }
        #endregion

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // All seven properties cause a repaint, including the icons and colors of states not
            // currently shown, which just redraws the same pair. The base handler always runs
            // first.
            if (propertyName == ValueProperty.PropertyName ||
                propertyName == PassIconColorProperty.PropertyName ||
                propertyName == PassIconProperty.PropertyName ||
                propertyName == FailIconColorProperty.PropertyName ||
                propertyName == FailIconProperty.PropertyName ||
                propertyName == NAIconColorProperty.PropertyName ||
                propertyName == NAIconProperty.PropertyName)
            {
                UpdateCheckboxIcon();
            }
        }

        private void UpdateCheckboxIcon()
        {
            // Without a CheckboxLabel there is nothing to paint. Every call recomputes from the
            // current properties, so the next triggering change after the label exists shows the
            // full current state.
            if (CheckboxLabel == null) return;
            // Color and icon are picked by two separate switches on Value, so Value Fail gives
            // FailIconColor and FailIcon. Any value outside the three named members falls to the
            // discard arm, which gives default(Color) and a null icon.
            Color color = Value switch
            {
                PassFailNA.Pass => PassIconColor,
                PassFailNA.Fail => FailIconColor,
                PassFailNA.NA => NAIconColor,
                _ => default(Color)
            };
            FontIcon icon = Value switch
            {
                PassFailNA.Pass => PassIcon,
                PassFailNA.Fail => FailIcon,
                PassFailNA.NA => NAIcon,
                _ => null
            };
            // Both are assigned on every call, so a state whose icon is unset still overwrites the
            // previous icon with null.
            CheckboxLabel.TextColor = color;
            CheckboxLabel.SetFontIcon(icon);
        }
    }
}
