/*
 * Attaches a keyboard accessory view to an InputView and keeps its barcode and NFC scan commands
 * in step with the input methods that the base class resolves. On attach it builds a
 * TextInputAccessoryView, applies the custom style if one is set, wraps the view in an
 * InputViewKeyboardAccessoryViewEffect and adds that effect to the target. On detach it removes
 * the same effect instance. When the base class reports that the input methods changed, the
 * accessory view's commands are cleared and then reassigned from the current list.
 */
using TalreRen.Forms.Controls.AccessoryView;
using TalreRen.Toolkit.XF.Effects;
using Presentation.ViewModel.Common.InputMethod;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Behaviors
{
    public class AccessoryViewInputMethodInputViewBehavior : BaseInputMethodBehavior<InputView>
    {
        #region Bindable Properties

        public static readonly BindableProperty TextInputAccessoryViewStyleProperty =
            BindableProperty.Create(nameof(TextInputAccessoryViewStyle), typeof(Style), typeof(AccessoryViewInputMethodInputViewBehavior));

        #endregion

        /// <summary>
        /// Custom TextInputAccessoryView style.
        /// </summary>
        public Style TextInputAccessoryViewStyle
        {
            get => (Style)GetValue(TextInputAccessoryViewStyleProperty);
            set => SetValue(TextInputAccessoryViewStyleProperty, value);
        }

        private TextInputAccessoryView _textInputAccessoryView;
        private InputViewKeyboardAccessoryViewEffect _inputViewKeyboardAccessoryViewEffect;

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);

            _textInputAccessoryView = new TextInputAccessoryView();

            // The style is read only once, at attach time, and nothing here reacts to later
            // changes of TextInputAccessoryViewStyle, so setting it afterwards does not restyle
            // the existing accessory view.
            if (TextInputAccessoryViewStyle != null)
            {
                _textInputAccessoryView.Style = TextInputAccessoryViewStyle;
            }

            _inputViewKeyboardAccessoryViewEffect = new InputViewKeyboardAccessoryViewEffect
            {
                AccessoryView = _textInputAccessoryView
            };

            bindable.Effects.Add(_inputViewKeyboardAccessoryViewEffect);
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            base.OnDetachingFrom(bindable);

            // Removal depends on the field still holding the exact instance that was added in
            // OnAttachedTo.
            bindable.Effects.Remove(_inputViewKeyboardAccessoryViewEffect);
        }

        protected override void OnInputMethodsChanged()
        {
            UpdateTextInputAccessoryView();
        }

        private void UpdateTextInputAccessoryView()
        {
            var inputMethods = GetInputMethods();
            // A change can arrive before attach, for example from a binding context change; the
            // accessory view is then null and the update does nothing.
            if (inputMethods == null || _textInputAccessoryView == null)
            {
                return;
            }

            // Clearing both commands first means a method that has left the list no longer leaves
            // its command behind.
            _textInputAccessoryView.ScanBarcodeCommand = null;
            _textInputAccessoryView.ScanNFCTagCommand = null;

            foreach (var inputMethod in inputMethods)
            {
                // Each match overwrites the previous one, so with two barcode methods the later
                // one wins. Because of the else-if, a method that implements both interfaces
                // supplies only its barcode command.
                if (inputMethod is IBarcodeScannerInputMethod barcodeSensorInputManager)
                {
                    _textInputAccessoryView.ScanBarcodeCommand = barcodeSensorInputManager.ScanBarcodeCommand;
                }
                else if (inputMethod is INFCTagScannerInputMethod nfcInputMethod)
                {
                    _textInputAccessoryView.ScanNFCTagCommand = nfcInputMethod.ScanNFCTagCommand;
                }
            }
        }
    }
}
