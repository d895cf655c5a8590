/*
 * Shows a dialog where a decimal value is entered as an expression, either by typing or by a
 * barcode scan. CreateEmbeddedView must run first because it binds the views and wires
 * _evaluationResult. Every later keyboard edit (OnTextChanged) or scan (QRCodeScanningHandler)
 * parses the text into that property. Its ValueChanged handler renders the result line and sets
 * the dialog's validity. GetValue then reads the number back from that rendered line, together
 * with the source of the latest input.
 */
namespace ApplicationService.Android.View.Dialog;

using global::Android.Graphics;
using global::Android.OS;
using global::Android.Text;
using global::Android.Text.Method;
using global::Android.Text.Style;
using global::Android.Views;
using global::Android.Views.InputMethods;
using global::Android.Widget;
using Common;
using Common.Extension;
using ApplicationService.Android.Extension;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;
using ApplicationService.DataInput;
using Google.Android.Material.TextField;
using System;
using System.Linq;
using System.Reactive.Disposables;

public class DecimalInputDialogFragment : DataInputBaseDialogFragment<INumberInputResult<decimal>, DecimalInputConfiguration>
{
    #region Private fields

    private readonly char[] _allowedChars;
    /// <summary>
    /// Holds the latest parse result. The handler attached in CreateEmbeddedView redraws the result
    /// line and sets validity from it.
    /// </summary>
    private readonly PropertyWithEvent<DecimalResultExpressionEvaluator.EvaluationResult> _evaluationResult;
    /// <summary>
    /// Holds the configured Min, Max and DecimalPlaces, so range problems come back from parsing as
    /// ErrorReason values such as MinLimit and MaxLimit.
    /// </summary>
    private readonly DecimalResultExpressionEvaluator _expressionEvaluator;
    private readonly IBarcodeScanningService _barcodeScanningService;
    
    /// <summary>
    /// Text of the last scan, or null when there is none. OnTextChanged compares against it to tell
    /// the edit that follows a scan apart from typing.
    /// </summary>
    private string _latestScannedText;
    /// <summary>
    /// Reported by GetValue. A scan sets it to Barcode and any other text change sets it to
    /// Keyboard; otherwise it keeps the enum default.
    /// </summary>
    private NumberSource _latestNumberSource;

    // The embedded view that contains the expression TextInput etc.
    private TextInputLayout _textInputLayout;
    private TextInputEditText _textInputEditText;
    private TextView _evaluationResultTextView;
    private TextView _minTextView;
    private TextView _maxTextView;

    #endregion

    #region Constructors

    public DecimalInputDialogFragment(
        IActivityManager activityManager,
        DecimalInputConfiguration configuration,
        Func<string> clearButtonTitleProvider,
        Func<string> setButtonTitleProvider,
        IBarcodeScanningService barcodeScanningService = null)
        : base(activityManager, configuration, clearButtonTitleProvider, setButtonTitleProvider)
    {
        // Digits, both decimal separators and the expression operators. This set is handed to
        // AllowedCharInputFilter in CreateEmbeddedView.
        _allowedChars = ".,0123456789+-*/^%".ToCharArray();
        _evaluationResult = new PropertyWithEvent<DecimalResultExpressionEvaluator.EvaluationResult>();
        _latestScannedText = null;
        // Reads Configuration after the base constructor has received it, so the evaluator checks
        // the same bounds that the Min and Max labels show.
        _expressionEvaluator = new DecimalResultExpressionEvaluator(this.Configuration.Min, this.Configuration.Max, this.Configuration.DecimalPlaces);
        this._barcodeScanningService = barcodeScanningService;
    }

    #endregion

    #region Event handlers

    public override void OnStart()
    {
        base.OnStart();

        // The scan button is attached only when barcode input is allowed and a scanning service
        // was passed. Its subscription is disposed together with the fragment's Disposables.
        if (this.Configuration.AllowedSources.Contains(NumberSource.Barcode) &&
            this._barcodeScanningService is { })
        {
            // Add "scan" button to keyboard accessory view
            this._textInputEditText.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(
                    this.Activity,
                    this._barcodeScanningService,
                    text => this.QRCodeScanningHandler(text),
                    BarcodeFormat.TwoDimensions,
                    GravityFlags.Right)
                .DisposeWith(this.Disposables);
        }

        // Clearing these window flags lets the dialog take focus and work with the soft keyboard,
        // which OnResume then forces open.
        this.Dialog.Window.ClearFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.AltFocusableIm);
    }

    public override void OnResume()
    {
        base.OnResume();

        this.Dialog.Window.SetSoftInputMode(
            SoftInput.StateAlwaysVisible);

        this._textInputEditText.RequestFocusAndShowKeyboard(ShowFlags.Forced);

        // Subscribed here and removed in OnPause, so text changes are not parsed while paused and
        // the handler is not attached twice across resumes.
        this._textInputEditText.TextChanged += OnTextChanged;
    }

    public override void OnPause()
    {
        base.OnPause();

        this._textInputEditText.TextChanged -= this.OnTextChanged;
    }
    #endregion

    #region Helper functions

    protected override View CreateEmbeddedView(
        LayoutInflater inflater,
        ViewGroup container,
        Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.number_input_dialog, container, true);

        this._textInputLayout = view.FindViewById<TextInputLayout>(Resource.Id.textInputLayout);
        this._textInputEditText = view.FindViewById<TextInputEditText>(Resource.Id.textInputEditText);
        this._evaluationResultTextView = view.FindViewById<TextView>(Resource.Id.numberInputDialogevaluationResultTextView);
        this._minTextView = view.FindViewById<TextView>(Resource.Id.numberInputDialogMinTextView);
        this._maxTextView = view.FindViewById<TextView>(Resource.Id.numberInputDialogMaxTextView);

        // Exclude "Enter" and "Tab" keys from the keyboard input methods.
        this._textInputEditText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned | InputTypes.NumberFlagDecimal;
        // Limits key input to the same characters as _allowedChars. The filter set afterwards
        // still removes anything else, such as pasted text.
        this._textInputEditText.KeyListener = DigitsKeyListener.GetInstance("." + "," + "0123456789" + "+" + "-" + "*" + "/" + "^" + "%");

        // This need to be set last because this could filter out previously set "InputType". 
        this._textInputEditText.SetFilters(new IInputFilter[] { new AllowedCharInputFilter(_allowedChars, this._textInputLayout) });

        // TextChanged is not subscribed until OnResume, so this initial text never reaches
        // OnTextChanged and is parsed explicitly below.
        this._textInputEditText.Text = this.Configuration.Value?.ToString() ?? string.Empty;

        // Each bound label is hidden when that bound is unset. With Min 0 and Max 100 they read "0
        // ≤" and "≤ 100".
        this._minTextView.Visibility = this.Configuration.Min.HasValue ? ViewStates.Visible : ViewStates.Gone;
        this._minTextView.Text = $"{this.Configuration.Min?.ToString() ?? string.Empty} \u2264";
        this._maxTextView.Visibility = this.Configuration.Max.HasValue ? ViewStates.Visible : ViewStates.Gone;
        this._maxTextView.Text = $"\u2264 {this.Configuration.Max?.ToString() ?? string.Empty}";

        // Attached before the first assignment below so that the initial parse can render the
        // result line and set validity.
        this._evaluationResult.ValueChanged += (sender, value) =>
        {
            this.ParseResultValueChangedCallback(sender, value);
            this.SetIsValid(value.Succeeded);
        };
        // Commas become dots and the invariant culture is used, so both "3,5" and "3.5" parse as
        // 3.5.
        this._evaluationResult.Value = this._expressionEvaluator.Parse(this._textInputEditText.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);

        return view;
    }

    protected override INumberInputResult<decimal> GetValue()
    {
        // Reads the number shown in the result line after dropping the trailing placeholder
        // dashes, e.g. "1.5--" becomes 1.5. The line holds a number only after a successful parse.
        var number = decimal.Parse(this._evaluationResultTextView.Text.TrimEnd('-'));

        return new DecimalNumberInputResult
        {
            Number = number,
            NumberSource = this._latestNumberSource
        };
    }

    private string QRCodeScanningHandler(string text)
    {
        // Recorded before parsing, so a following TextChanged that carries the same text is
        // skipped and the source stays Barcode.
        _latestScannedText = text;
        _latestNumberSource = NumberSource.Barcode;

        // Parses the scanned text directly instead of waiting for a text change.
        this._evaluationResult.Value = this._expressionEvaluator.Parse(text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture); // Change the decimal point of the scanned input to use "." as the input has been parsed as number

        // The scanned text is handed back unchanged to the scanning helper.
        return text;
    }

    private void OnTextChanged(object sender, global::Android.Text.TextChangedEventArgs args)
    {
        // args.Text is a character sequence; it is copied into a string so it can be compared and
        // parsed.
        string newText = new string(args.Text.ToArray());
        // A text change equal to the last scan came from the scan itself and must not overwrite
        // NumberSource.Barcode.
        if (newText == _latestScannedText)
        {
            // We don't handle the text changed event caused by the QRCodeScanningHandler callback.
            return;
        }

        // Any other edit ends the link to the scan, so later typing the same text again counts as
        // keyboard input.
        _latestScannedText = null;
        _latestNumberSource = NumberSource.Keyboard;

        this._evaluationResult.Value = this._expressionEvaluator.Parse(newText.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture); // Change the decimal point of the typed input to use "." as the input has been parsed as number
    }

    /// <summary>
    /// Builds the styled result line: the number, optionally followed by dashes for the decimal
    /// places not yet filled, or an error message when parsing failed.
    /// </summary>
    private void ParseResultValueChangedCallback(object sender, DecimalResultExpressionEvaluator.EvaluationResult value)
    {
        var builder = new SpannableStringBuilder();
        if (value.Succeeded)
        {
            // Number and decimals
            var numberString = value.Number.ToString();
            builder.Append(numberString);  // Color the the number in "Black"
            // The span covers exactly the number just appended.
            builder.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.Black), builder.Length() - numberString.Length, builder.Length(), SpanTypes.ExclusiveExclusive);

            // When number of decimal places is set, we show "-" as the trail for lost precision
            if (this.Configuration.DecimalPlaces is uint decimalPlaces)
            {
                // With zero or no configured decimal places, nothing is appended after the number.
                if (decimalPlaces > 0)
                {
                    // Trailing "-"
                    const int lengthLimit = 29;
                    // The dash count is capped so that the integer digits plus the decimal places
                    // stay within 29 characters. For 1.5 with 3 places: Floor gives "1", length 1,
                    // and Min(28, 3) = 3.
                    int decimalPlacesTrailLength = Math.Min(lengthLimit - Math.Floor(value.Number).ToString().Length, (int)decimalPlaces);  // Limit the length
                    // Last index of '.' or ',' in the number, or -1 when neither occurs.
                    int decimalPointIndex = new[] { ',', '.' }.Aggregate(-1, (index, s) => Math.Max(index, numberString.IndexOf(s)));  // Detect the existence of a (," or ".") decimal
                    // Digits already after the separator: for "1.5", ".5".Length - 1 = 1.
                    int currentNumberTrailLength = decimalPointIndex < 0 ? 0 : numberString.Substring(decimalPointIndex).Length - 1;  // Calculate the current trailing length
                    int trailingDashCount = decimalPlacesTrailLength - currentNumberTrailLength;  // Calculate the trailing "-" expected
                    // Continuing the example, 3 - 1 = 2 dashes give "1.5--". A whole number
                    // without a separator gets no dashes.
                    string trailString = decimalPointIndex >= 0 ? new string('-', trailingDashCount) : string.Empty; 
                    builder.Append(trailString);  // Color the the number in "LightGray"
                    builder.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.LightGray), builder.Length() - trailString.Length, builder.Length(), SpanTypes.ExclusiveExclusive);
                }
            }
        }
        else
        {
            // Error message
            string errorMessage;
            switch (value.ErrorReason)
            {
                case DecimalResultExpressionEvaluator.ErrorReason.SystemLimit:
                    errorMessage = ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageSystemLimit;
                    break;
                case DecimalResultExpressionEvaluator.ErrorReason.MinLimit:
                    errorMessage = string.Format(ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMinLimit, this.Configuration.Min);
                    break;
                case DecimalResultExpressionEvaluator.ErrorReason.MaxLimit:
                    errorMessage = string.Format(ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMaxLimit, this.Configuration.Max);
                    break;
                case DecimalResultExpressionEvaluator.ErrorReason.InvalidInput:
                    // An empty field is not reported as an error. The message becomes null and a
                    // plain "-" is shown instead.
                    errorMessage = this._textInputEditText.Text == string.Empty ? null : ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageInvalidInput;
                    break;
                default:
                    // Reached only for an ErrorReason value not listed above.
                    throw new Exception("This statement shouldn't be reached.");
            }
            var errorTextForegroundColorSpan = new ForegroundColorSpan(errorMessage == null ? global::Android.Graphics.Color.Black : global::Android.Graphics.Color.Red);
            // Real messages are drawn red at 75% size, while the "-" placeholder stays black at
            // normal size.
            var errorTextSizeSpan = new RelativeSizeSpan(errorMessage == null ? 1.0f : 0.75f);

            errorMessage = errorMessage ?? "-";
            builder.Append(errorMessage);
            builder.SetSpan(errorTextForegroundColorSpan, builder.Length() - errorMessage.Length, builder.Length(), SpanTypes.ExclusiveExclusive);
            builder.SetSpan(errorTextSizeSpan, builder.Length() - errorMessage.Length, builder.Length(), SpanTypes.ExclusiveExclusive);
        }
        // Spannable keeps the color and size spans on the displayed text.
        this._evaluationResultTextView.SetText(builder, TextView.BufferType.Spannable);
    }
    #endregion

    #region Private classes

    /// <summary>
    /// Holder for the number and its source returned by GetValue.
    /// </summary>
    private class DecimalNumberInputResult : INumberInputResult<decimal>
    {
        public decimal Number { get; set; }
        public NumberSource NumberSource { get; set; }
    }

    #endregion
}
