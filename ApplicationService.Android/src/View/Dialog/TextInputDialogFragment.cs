/*
 * Collects a line or a block of text and reports whether it was typed or came from a barcode scan.
 * When barcode input is allowed and a scanning service is supplied, OnStart attaches a scan button
 * to the keyboard. A scan records its text and marks the source as Barcode, and any later text
 * change that differs from the scanned text switches the source to Keyboard. On resume the
 * keyboard is forced open and the text listener attached; on pause the listener is removed, so it
 * is not registered twice.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ApplicationService.Android.Extension;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;

#pragma warning disable CA1063 // Implement IDisposable Correctly

namespace ApplicationService.Android.View.Dialog
{
    public class TextInputDialogFragment : DataInputBaseDialogFragment<ITextInputResult, TextInputConfiguration>
    {
        #region Copy & Paste Area

        private readonly IBarcodeScanningService _barcodeScanningService;

        public TextInputDialogFragment(
            IActivityManager activityManager,
            TextInputConfiguration configuration,
            Func<string> clearButtonTitleProvider,
            Func<string> setButtonTitleProvider,
            IBarcodeScanningService barcodeScanningService = null)
            : base(
                activityManager,
                configuration,
                clearButtonTitleProvider,
                setButtonTitleProvider)
        {
            // Optional; without it no scan button is attached, and only a scan can set the Barcode
            // source.
            _barcodeScanningService = barcodeScanningService;
        }

        #endregion

        #region Types

        private class TextInputResult : ITextInputResult
        {
            public string Text { get; set; }
            public TextSource TextSource { get; set; }
        }

        #endregion

        private TextSource _latestTextSource;
        private EditText _editText;
        /// <summary>
        /// Text of the most recent scan, compared in OnTextChanged; emptied by any change whose
        /// text differs from it.
        /// </summary>
        private string _latestScannedText = string.Empty;

        public override void OnStart()
        {
            base.OnStart();

            if (Configuration.AllowedSources.Contains(TextSource.Barcode) && _barcodeScanningService is not null)
            {
                _editText
                    .AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(
                        this.Activity,
                        _barcodeScanningService,
                        QRCodeScanningHandler,
                        Contract.Media.BarcodeFormat.TwoDimensions,
                        GravityFlags.Right)
                    .DisposeWith(Disposables);
            }

            // Clearing these window flags lets the dialog window take focus and receive the soft
            // keyboard.
            Dialog.Window.ClearFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.AltFocusableIm);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The base class restores the mode saved at creation when the dialog is dismissed.
            Dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            _editText.RequestFocusAndShowKeyboard(ShowFlags.Forced);
            _editText.TextChanged += OnTextChanged;
        }

        public override void OnPause()
        {
            base.OnPause();
            _editText.TextChanged -= OnTextChanged;
        }

        protected override global::Android.Views.View CreateEmbeddedView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var embeddedView = inflater.Inflate(Resource.Layout.text_input_dialog, container, attachToRoot: true);
            _editText = embeddedView.FindViewById<EditText>(Resource.Id.editText);

            if (Configuration.MultiLine)
            {
                _editText.SetSingleLine(false);
                // Multi-line input shows between 5 and 10 lines.
                _editText.SetMinLines(5);
                _editText.SetMaxLines(10);
            }
            else
            {
                _editText.SetSingleLine(true);
            }

            _editText.Text = Configuration.Text;

            return embeddedView;
        }

        private string QRCodeScanningHandler(string text)
        {
            _latestScannedText = text;
            _latestTextSource = TextSource.Barcode;
            return text;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            // A change whose full text equals the scan keeps the Barcode source. For example,
            // after scanning "ABC", the text "ABC" stays Barcode, but "ABCD" switches to Keyboard
            // and clears the stored scan, so going back to "ABC" stays Keyboard.
            if (new string(args.Text.ToArray()) == _latestScannedText)
            {
                return;
            }

            _latestScannedText = string.Empty;
            _latestTextSource = TextSource.Keyboard;
        }

        protected override ITextInputResult GetValue()
        {
            // Reflects the last scan or edit; before either, it holds the enum's default value.
            var textSource = _latestTextSource;
            return new TextInputResult
            {
                Text = _editText.Text,
                TextSource = textSource
            };
        }
    }
}
