/*
 * Pushes an InputView's text into every ITextInputMethod resolved by the base class, and can
 * disable the view when there is none. Text is forwarded on each TextChanged event of the view and
 * again whenever the input methods change. The enabled state is recomputed only on input-method
 * changes and when the disable flag itself changes. The TextChanged handler is added on attach and
 * removed on detach.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Presentation.ViewModel.Common.InputMethod;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Behaviors
{
    public class TextInputMethodInputViewBehavior : BaseInputMethodBehavior<InputView>
    {
        #region Bindable Properties

        /// <summary>
        /// The default is true, so the view starts out disabled unless a text input method is
        /// found.
        /// </summary>
        public static readonly BindableProperty DisableInputViewWhenNoTextInputMethodIsFoundProperty =
            BindableProperty.Create(
                nameof(DisableInputViewWhenNoTextInputMethodIsFound),
                typeof(bool),
                typeof(TextInputMethodInputViewBehavior),
                true);

        #endregion

        #region Properties

        /// <summary>
        /// When set to true, the target of the behavior will be disabled when there is no <see cref="ITextInputMethod"/> available.
        /// </summary>
        public bool DisableInputViewWhenNoTextInputMethodIsFound
        {
            get => (bool)GetValue(DisableInputViewWhenNoTextInputMethodIsFoundProperty);
            set => SetValue(DisableInputViewWhenNoTextInputMethodIsFoundProperty, value);
        }

        #endregion

        #region Lifecycle

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);

            // Forward target InputView text changes to the text input method
            bindable.TextChanged += OnInputViewTextChanged;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            base.OnDetachingFrom(bindable);

            // Unregister
            bindable.TextChanged -= OnInputViewTextChanged;
        }

        #endregion

        #region Overrides

        protected override void OnInputMethodsChanged()
        {
            UpdateInputViewIsEnabled();

            UpdateTextInputMethodText();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Toggling the flag reruns both updates. Turning it off does not re-enable the view,
            // because UpdateInputViewIsEnabled then returns early and IsEnabled keeps its last
            // value.
            if (propertyName == DisableInputViewWhenNoTextInputMethodIsFoundProperty.PropertyName)
            {
                OnInputMethodsChanged();
            }
        }

        #endregion

        #region Private methods

        private void OnInputViewTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateTextInputMethodText();
        }

        private void UpdateInputViewIsEnabled()
        {
            if (!DisableInputViewWhenNoTextInputMethodIsFound || View == null)
            {
                return;
            }

            var inputMethods = GetInputMethods();
            // If no input method is set, the list is null, `?.Any` gives null and `== true` gives
            // false, so the view is disabled. A list holding only a barcode method also gives
            // false.
            View.IsEnabled = inputMethods?.Any(x => x is ITextInputMethod) == true;
        }

        private void UpdateTextInputMethodText()
        {
            var inputMethods = GetInputMethods();
            if (inputMethods == null)
            {
                return;
            }

            // Before attach, View is null (the base class can raise a change on a binding context
            // change), so null is passed to each text input method.
            var text = View?.Text;

            // Every ITextInputMethod in the list receives the same text, not just the first one.
            foreach (var inputMethod in inputMethods)
            {
                if (inputMethod is ITextInputMethod textInputMethod)
                {
                    textInputMethod.SetText(text);
                }
            }
        }

        #endregion
    }
}
