// Stands in for ColorPicker's ColorCircle: holds the picked colour and tells when it changes; there
// is no wheel to drag here, so the colour is set in code or by binding.
using System;
using ColorPicker.BaseClasses.ColorPickerEventArgs;
using Xamarin.Forms;

namespace ColorPicker
{
    public class ColorCircle : ContentView
    {
        public static readonly BindableProperty SelectedColorProperty =
            BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(ColorCircle), Color.Default, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ColorCircle)b).SelectedColorChanged?.Invoke(b, new ColorChangedEventArgs((Color)o, (Color)n)));

        public event EventHandler<ColorChangedEventArgs> SelectedColorChanged;

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }
    }
}

namespace ColorPicker.BaseClasses.ColorPickerEventArgs
{
    public class ColorChangedEventArgs : EventArgs
    {
        public ColorChangedEventArgs(Color oldColor, Color newColor)
        {
            OldColor = oldColor;
            NewColor = newColor;
        }

        public Color OldColor { get; }

        public Color NewColor { get; }
    }
}
