/*
 * Holds the shared bindable state of text field editors and forwards two values into the
 * subclass's text input: each ReadOnlyText change is copied into Text, and each MaxLength change
 * is pushed to TextInputView's MaxLength. Text binds two way by default, so edits made through the
 * input flow back to the view model. The subclass must supply TextInputView, and MaxLength's
 * callback and TextInputViewBehaviors both reach it directly, so it must exist before either is
 * used.
 */
using System.Windows.Input;
using ReactiveUI.Validation.Helpers;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls.Field
{
    /// <summary>
    /// Field editor around one text input (TextInputView, given by the subclass's XAML): label,
    /// mandatory marker, validation, tap command and focus state. ReadOnlyText is shown as the
    /// text; MaxLength goes to the text input.
    /// </summary>
    public abstract class BaseTextBasedFieldEditorContentView : ContentView
    {
        public static readonly BindableProperty FieldLabelProperty =
            BindableProperty.Create(nameof(FieldLabel), typeof(string), typeof(BaseTextBasedFieldEditorContentView));

        public static readonly BindableProperty IsMandatoryProperty =
            BindableProperty.Create(nameof(IsMandatory), typeof(bool), typeof(BaseTextBasedFieldEditorContentView));

        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(BaseTextBasedFieldEditorContentView));

        /// <summary>
        /// Each change overwrites Text with the new value, in one direction only: typing later
        /// changes Text but never ReadOnlyText. Setting ReadOnlyText to the value it already has
        /// raises no change, so it does not bring back text the user has edited. Because Text is
        /// two way, the copy also reaches the view model bound to Text.
        /// </summary>
        public static readonly BindableProperty ReadOnlyTextProperty =
            BindableProperty.Create(nameof(ReadOnlyText), typeof(string), typeof(BaseTextBasedFieldEditorContentView), propertyChanged: (b, o, n) => ((BaseTextBasedFieldEditorContentView)b).Text = (string)n);

        /// <summary>
        /// Null by default and TwoWay, so a binding written without a mode still writes the user's
        /// edits back to its source.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BaseTextBasedFieldEditorContentView), null, BindingMode.TwoWay);

        public static readonly BindableProperty AssistiveTextProperty =
            BindableProperty.Create(nameof(AssistiveText), typeof(string), typeof(BaseTextBasedFieldEditorContentView));

        /// <summary>
        /// Defaults to Keyboard.Default rather than null.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(BaseTextBasedFieldEditorContentView), Keyboard.Default);

        /// <summary>
        /// The default int.MaxValue means no practical limit, and the callback runs only when the
        /// value actually changes, so an unset MaxLength never touches the input, which keeps its
        /// own limit. TextInputView must already exist when a value is set, because the callback
        /// writes to it directly.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(BaseTextBasedFieldEditorContentView), int.MaxValue, propertyChanged: (b, o, n) => ((BaseTextBasedFieldEditorContentView)b).TextInputView.MaxLength = (int)n);

        public static readonly BindableProperty OnTapCommandProperty =
            BindableProperty.Create(nameof(OnTapCommand), typeof(ICommand), typeof(BaseTextBasedFieldEditorContentView));

        /// <summary>
        /// Only stored here; the subclass's layout reads the validation state from it.
        /// </summary>
        public static readonly BindableProperty ValidationHelperProperty =
            BindableProperty.Create(nameof(ValidationHelper), typeof(ValidationHelper), typeof(BaseTextBasedFieldEditorContentView));

        /// <summary>
        /// Starts false, and nothing in this class writes it, so whatever tracks the input's focus
        /// must set it.
        /// </summary>
        public static readonly BindableProperty IsTextEditorFocusedProperty =
            BindableProperty.Create(nameof(IsTextEditorFocused), typeof(bool), typeof(BaseTextBasedFieldEditorContentView));

        public string FieldLabel
        {
            get => (string)GetValue(FieldLabelProperty);
            set => SetValue(FieldLabelProperty, value);
        }

        public bool IsMandatory
        {
            get => (bool)GetValue(IsMandatoryProperty);
            set => SetValue(IsMandatoryProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public string ReadOnlyText
        {
            get => (string)GetValue(ReadOnlyTextProperty);
            set => SetValue(ReadOnlyTextProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string AssistiveText
        {
            get => (string)GetValue(AssistiveTextProperty);
            set => SetValue(AssistiveTextProperty, value);
        }

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public ICommand OnTapCommand
        {
            get => (ICommand)GetValue(OnTapCommandProperty);
            set => SetValue(OnTapCommandProperty, value);
        }

        public ValidationHelper ValidationHelper
        {
            get => (ValidationHelper)GetValue(ValidationHelperProperty);
            set => SetValue(ValidationHelperProperty, value);
        }

        public bool IsTextEditorFocused
        {
            get => (bool)GetValue(IsTextEditorFocusedProperty);
            set => SetValue(IsTextEditorFocusedProperty, value);
        }

        /// <summary>
        /// Any InputView, such as an Entry or Editor; MaxLength and TextInputViewBehaviors both
        /// depend on it.
        /// </summary>
        protected abstract InputView TextInputView { get; }

        /// <summary>
        /// Returns the input's own live collection rather than a copy, so behaviors added through
        /// it attach to the inner input without callers needing the protected TextInputView.
        /// </summary>
        public System.Collections.Generic.IList<Behavior> TextInputViewBehaviors => TextInputView.Behaviors;
    }
}
