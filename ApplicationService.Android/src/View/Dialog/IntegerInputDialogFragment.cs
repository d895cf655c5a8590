/*
 * Shows a dialog where an integer is entered as an arithmetic expression, either by typing or by a
 * barcode scan. CreateEmbeddedView binds the views, installs the character filter and wires
 * _evaluationResult; the lifecycle methods that use the views rely on it having run. Each keyboard
 * edit (OnTextChanged) or scan (QRCodeScanningHandler) parses the text into that property. Its
 * ValueChanged handler renders the result line and sets the dialog's validity. GetValue parses the
 * number back from the rendered line and pairs it with the source of the latest input.
 */
namespace ApplicationService.Android.View.Dialog;

using global::Android.Graphics;
using global::Android.OS;
using global::Android.Text;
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

public class IntegerInputDialogFragment : DataInputBaseDialogFragment<INumberInputResult<int>, IntegerInputConfiguration>
{
    #region Private fields

    private readonly char[] _allowedChars;
    /// <summary>
    /// Holds the latest parse result. The handler attached in CreateEmbeddedView redraws the result
    /// line and sets validity from it.
    /// </summary>
    private readonly PropertyWithEvent<IntegerResultExpressionEvaluator.EvaluationResult> _evaluationResult;
    private readonly IntegerResultExpressionEvaluator _expressionEvaluator;
    private readonly IBarcodeScanningService _barcodeScanningService;

    /// <summary>
    /// Text of the last scan, or empty when there is none. OnTextChanged uses it to skip the edit
    /// that follows a scan.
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

    #region Constructor

    public IntegerInputDialogFragment(
        IActivityManager activityManager,
        IntegerInputConfiguration configuration,
        Func<string> clearButtonTitleProvider,
        Func<string> setButtonTitleProvider,
        IBarcodeScanningService barcodeScanningService = null)
        : base(activityManager, configuration, clearButtonTitleProvider, setButtonTitleProvider)
    {
        // Digits and operators only. No decimal separator is allowed, so only whole-number
        // expressions can be entered.
        this._allowedChars = "0123456789+-*/^%".ToCharArray();
        this._evaluationResult = new PropertyWithEvent<IntegerResultExpressionEvaluator.EvaluationResult>();
        // Starts empty rather than null. OnTextChanged treats an empty value as no scan, so an
        // empty field never matches it.
        this._latestScannedText = string.Empty;
        // Holds only Min and Max; range violations come back from parsing as MinLimit or MaxLimit.
        this._expressionEvaluator = new IntegerResultExpressionEvaluator(this.Configuration.Min, this.Configuration.Max);
        this._barcodeScanningService = barcodeScanningService;
    }

    #endregion

    #region Event handlers

    public override void OnStart()
    {
        base.OnStart();

        // The scan button is attached only when barcode input is allowed and a scanning service
        // was passed. It is disposed with the fragment's Disposables.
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

        // Clearing these flags lets the dialog take focus and work with the soft keyboard forced
        // open in OnResume.
        this.Dialog.Window.ClearFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.AltFocusableIm);
    }

    public override void OnResume()
    {
        base.OnResume();

        this.Dialog.Window.SetSoftInputMode(
            SoftInput.StateAlwaysVisible);

        this._textInputEditText.RequestFocusAndShowKeyboard(ShowFlags.Forced);

        // Paired with the removal in OnPause, so the handler is attached once per resume and
        // nothing is parsed while paused.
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
        this._textInputEditText.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;  
        
        // This need to be set last because this could filter out previously set "InputType". 
        this._textInputEditText.SetFilters(new IInputFilter[] { new AllowedCharInputFilter(_allowedChars, this._textInputLayout) });

        // TextChanged is only subscribed in OnResume, so this initial text is parsed explicitly
        // further down rather than by OnTextChanged.
        this._textInputEditText.Text = this.Configuration.Value?.ToString() ?? string.Empty;

        // Each bound label is hidden when that bound is unset. With Min 1 and Max 10 they read "1
        // ≤" and "≤ 10".
        this._minTextView.Visibility = this.Configuration.Min.HasValue ? ViewStates.Visible : ViewStates.Gone;
        this._minTextView.Text = $"{this.Configuration.Min?.ToString() ?? string.Empty} \u2264";
        this._maxTextView.Visibility = this.Configuration.Max.HasValue ? ViewStates.Visible : ViewStates.Gone;
        this._maxTextView.Text = $"\u2264 {this.Configuration.Max?.ToString() ?? string.Empty}";

        // NOTE: Order matters! This must be called after the "Min" and "Max" has been set properly.
        this._evaluationResult.ValueChanged += (sender, value) =>
        {
            this.ParseResultValueChangedCallback(sender, value);
            this.SetIsValid(value.Succeeded);
        };
        // Unlike the decimal dialog, no comma replacement or culture is passed, because separators
        // cannot be entered.
        this._evaluationResult.Value = this._expressionEvaluator.Parse(this._textInputEditText.Text);  

        return view;
    }

    protected override INumberInputResult<int> GetValue()
    {
        // After a successful parse the result line holds only the number without any trailing
        // dashes, so it is parsed as is.
        var number = int.Parse(this._evaluationResultTextView.Text);
        
        return new IntegerNumberInputResult
        {
            Number = number,
            NumberSource = this._latestNumberSource
        };
    }

    private string QRCodeScanningHandler(string text)
    {
        // Recorded before parsing, so a following TextChanged with identical text is skipped and
        // the source stays Barcode.
        this._latestScannedText = text;
        this._latestNumberSource = NumberSource.Barcode;

        this._evaluationResult.Value = this._expressionEvaluator.Parse(text);

        // The scanned text is handed back unchanged to the scanning helper.
        return text;
    }

    private void OnTextChanged(object sender, global::Android.Text.TextChangedEventArgs args)
    {
        // Copies the character sequence into a string for comparison and parsing.
        string newText = new string(args.Text.ToArray());
        // A text change equal to the last scan came from the scan itself and must not overwrite
        // NumberSource.Barcode.
        if (!string.IsNullOrEmpty(_latestScannedText) && newText == _latestScannedText)
        {
            // We don't handle the text changed event caused by the QRCodeScanningHandler callback.
            return;
        }

        // Resetting to empty rather than null keeps the no-scan check above consistent with the
        // constructor.
        _latestScannedText = "";
        _latestNumberSource = NumberSource.Keyboard;

        // Parses on every edit, so the result line and validity follow the text as it is typed.
        this._evaluationResult.Value = this._expressionEvaluator.Parse(newText);
    }

    /// <summary>
    /// Renders the result line: the plain number on success, otherwise an error message, or "-"
    /// when the field is empty.
    /// </summary>
    private void ParseResultValueChangedCallback(object sender, IntegerResultExpressionEvaluator.EvaluationResult value)
    {
        var builder = new SpannableStringBuilder();
        if (value.Succeeded)
        {
            // Number only
            var numberString = value.Number.ToString();
            builder.Append(numberString);  // Color the the number in "Black"
            // The span covers exactly the number just appended.
            builder.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.Black), builder.Length() - numberString.Length, builder.Length(), SpanTypes.ExclusiveExclusive);
        }
        else
        {
            // Error message
            string errorMessage;
            // Maps each failure reason to a message; the Min and Max reasons include the
            // configured bound.
            switch (value.ErrorReason)
            {
                case IntegerResultExpressionEvaluator.ErrorReason.SystemLimit:
                    errorMessage = ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageSystemLimit;
                    break;
                case IntegerResultExpressionEvaluator.ErrorReason.MinLimit:
                    errorMessage = string.Format(ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMinLimit, this.Configuration.Min);
                    break;
                case IntegerResultExpressionEvaluator.ErrorReason.MaxLimit:
                    errorMessage = string.Format(ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMaxLimit, this.Configuration.Max);
                    break;
                case IntegerResultExpressionEvaluator.ErrorReason.InvalidInput:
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
            builder.SetSpan(errorTextForegroundColorSpan, builder.Length() - errorMessage.Length, errorMessage.Length, SpanTypes.ExclusiveExclusive);
            builder.SetSpan(errorTextSizeSpan, builder.Length() - errorMessage.Length, errorMessage.Length, SpanTypes.ExclusiveExclusive);
        }

        // Spannable keeps the color and size spans on the displayed text.
        this._evaluationResultTextView.SetText(builder, TextView.BufferType.Spannable);
    }
    #endregion

    #region Private classes

    /// <summary>
    /// Holder for the number and its source returned by GetValue.
    /// </summary>
    private class IntegerNumberInputResult : INumberInputResult<int>
    {
        public int Number { get; set; }
        public NumberSource NumberSource { get; set; }
    }

    #endregion
}
