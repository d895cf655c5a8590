/*
 * Keeps an InputMethodMultiActionButton's barcode and NFC scan commands, and its default input
 * type, in step with the input methods resolved by the base class. The update runs on attach and
 * on every input-method change the base class reports. Before attach, View is null and the update
 * returns early.
 */
using TalreRen.Forms.Controls.MultiActionButton;
using Presentation.ViewModel.Common.InputMethod;
using Xamarin.Forms;

namespace TalreRen.Forms.Behaviors
{
    public class InputMethodMultiActionButtonBehavior : BaseInputMethodBehavior<InputMethodMultiActionButton>
    {
        #region Lifecycle

        protected override void OnAttachedTo(InputMethodMultiActionButton bindable)
        {
            base.OnAttachedTo(bindable);

            UpdateInputMethodMultiActionButton();
        }

        protected override void OnDetachingFrom(InputMethodMultiActionButton bindable)
        {
            base.OnDetachingFrom(bindable);
        }

        #endregion

        #region Overrides

        protected override void OnInputMethodsChanged()
        {
            UpdateInputMethodMultiActionButton();
        }

        #endregion

        #region Private methods

        private void UpdateInputMethodMultiActionButton()
        {
            var inputMethods = GetInputMethods();
            // With no input methods, nothing is reset: the existing commands and default type stay
            // as they were.
            if (inputMethods == null || View == null)
            {
                return;
            }

            // Clearing first drops the commands of methods that are no longer listed. Later
            // matches overwrite earlier ones, and a method implementing both interfaces gives only
            // its barcode command.
            View.ScanBarcodeCommand = null;
            View.ScanNFCTagCommand = null;

            foreach (var inputMethod in inputMethods)
            {
                if (inputMethod is IBarcodeScannerInputMethod barcodeSensorInputManager)
                {
                    View.ScanBarcodeCommand = barcodeSensorInputManager.ScanBarcodeCommand;
                }
                else if (inputMethod is INFCTagScannerInputMethod nfcInputMethod)
                {
                    View.ScanNFCTagCommand = nfcInputMethod.ScanNFCTagCommand;
                }
            }

            // The default type comes only from the InputMethod property, not from InputMethods. If
            // InputMethod is an IInputManager, its preferred method maps to Barcode or NFC, with
            // barcode checked first. Any other case stays Unknown.
            var inputMethodType = InputMethodType.Unknown;
            if (InputMethod is IInputManager inputManager)
            {
                var preferredInputMethod = inputManager.PreferredInputMethod;
                if (preferredInputMethod is IBarcodeScannerInputMethod barcodeScannerInputMethod)
                {
                    inputMethodType = InputMethodType.Barcode;
                }
                else if (preferredInputMethod is INFCTagScannerInputMethod nfcTagScannerInputMethod)
                {
                    inputMethodType = InputMethodType.NFC;
                }
            }

            View.DefaultInputMethod = inputMethodType;
        }

        #endregion
    }
}
