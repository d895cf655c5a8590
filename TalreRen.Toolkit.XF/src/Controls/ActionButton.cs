/*
 * Describes one action using only bindable properties and has no rendering or event logic of its
 * own. It just carries data for a hosting control to read. Because the values are bindable, each
 * one can follow a view model. When they are not set, the properties default to null, false or
 * Color.Default.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// One action of a MultiActionButton: its icon, colours and command. IsDefault marks the
    /// action shown first; ExecuteCommandWhenSelected runs the command when it is picked from the list.
    /// </summary>
    public class ActionButton : VisualElement
    {
        /// <summary>
        /// This is null by default, so a consumer must cope with an action that has no icon.
        /// </summary>
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(FontIcon), typeof(ActionButton), null);

        /// <summary>
        /// Color.Default leaves the icon colour to whatever the consumer uses when no colour is
        /// set.
        /// </summary>
        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(ActionButton), Color.Default);

        /// <summary>
        /// The command is only stored here; nothing in this class executes it or checks CanExecute.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ActionButton), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ActionButton), null);

        /// <summary>
        /// Nothing here keeps IsDefault unique among sibling actions, so several actions can be
        /// true at once.
        /// </summary>
        public static readonly BindableProperty IsDefaultProperty =
            BindableProperty.Create(nameof(IsDefault), typeof(bool), typeof(ActionButton), false);

        /// <summary>
        /// With the default of false, picking the action from the list does not run its command.
        /// </summary>
        public static readonly BindableProperty ExecuteCommandWhenSelectedProperty =
            BindableProperty.Create(nameof(ExecuteCommandWhenSelected), typeof(bool), typeof(ActionButton), false);

        public FontIcon Icon
        {
            get => (FontIcon)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool IsDefault
        {
            get => (bool)GetValue(IsDefaultProperty);
            set => SetValue(IsDefaultProperty, value);
        }

        public bool ExecuteCommandWhenSelected
        {
            get => (bool)GetValue(ExecuteCommandWhenSelectedProperty);
            set => SetValue(ExecuteCommandWhenSelectedProperty, value);
        }
    }
}
