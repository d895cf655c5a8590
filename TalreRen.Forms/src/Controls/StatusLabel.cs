/*
 * Shows a title in a padded, shadowless Frame, and runs a command when the frame is tapped. The
 * inner label's text and colour, and the tap command, are all bound with the StatusLabel itself as
 * the source. So they follow Title, TintColor and OnTappedCommand whatever BindingContext the
 * frame is given.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Forms.Controls
{
    /// <summary>
    /// Shows a status: its title in the tint colour on the status colour (the view's background).
    /// </summary>
    public class StatusLabel : Frame
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(StatusLabel));

        /// <summary>
        /// With no value set, the title is drawn in white.
        /// </summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(StatusLabel), Color.White);

        public static readonly BindableProperty OnTappedCommandProperty = BindableProperty.Create(nameof(OnTappedCommand), typeof(ICommand), typeof(StatusLabel));

        public StatusLabel()
        {
            HasShadow = false;
            // The padding is 8 left and right and 2 top and bottom.
            Padding = new Thickness(8, 2);
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            titleLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(TintColor), source: this));
            Content = titleLabel;
            // A tap on the status runs OnTappedCommand.
            var tap = new TapGestureRecognizer();
            // While OnTappedCommand is null, the recognizer has no command, so a tap runs nothing.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(OnTappedCommand), source: this));
            GestureRecognizers.Add(tap);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        public ICommand OnTappedCommand
        {
            get => (ICommand)GetValue(OnTappedCommandProperty);
            set => SetValue(OnTappedCommandProperty, value);
        }
    }
}
