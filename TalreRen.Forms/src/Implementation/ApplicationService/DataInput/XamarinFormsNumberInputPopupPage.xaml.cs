/*
 * Shows a popup that collects one integer or one decimal, typed on the keyboard or read from a
 * one-dimensional barcode or an NFC tag. One of the two SetConfiguration overloads picks the mode
 * through CaptureDecimal, builds the matching expression evaluator and wires the commands. From
 * then on, every change of Text passes through OnPropertyChanged, which updates the number source
 * and feeds the text to the evaluator; its result sets ValueIsValid and EvaluationMessage. Set,
 * Clear and Cancel store a result and close the popup. The task from CaptureInputAsync completes
 * only when the disappearing animation ends, so CaptureInputAsync must be called for the
 * configured mode before the popup closes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.DataInput;
using ApplicationService.Resources.i18n;
using ApplicationService.Xamarin.Forms.DataInput;
using Common;
using Common.Extension;
using Presentation.Contract.Extractor;
using ReactiveUI;
using Rg.Plugins.Popup.Extensions;
using TalreRen.Forms.Controls.AccessoryView;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using Xamanimation;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.DataInput
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XamarinFormsNumberInputPopupPage : BasePopupPage, INumberInputControl
    {
        #region Fields

        /// <summary>
        /// Injected scanning services; the constructor asserts each one is non-null, and they are
        /// only used by the two scan commands.
        /// </summary>
        private readonly IBarcodeScanningService _barcodeScanningService;
        private readonly INFCScanningService _nfcScanningService;
        /// <summary>
        /// Turns a scanned NFC tag into the text that is put into Text, but only for tags where
        /// CanExtract returns true.
        /// </summary>
        private readonly IDataExtractor<INFCTag, string> _nfcTagDataExtractor;
        
        /// <summary>
        /// Where the current text came from. Only the scan methods set it to Barcode or NFC, and
        /// UpdateTextSource sets it back to Keyboard. It is copied into the result that Set builds.
        /// </summary>
        private NumberSource _numberSource;
        /// <summary>
        /// Last tag that was read and could be extracted. It is attached to the result only while
        /// the source is still NFC.
        /// </summary>
        private INFCTag _nfcTag;
        /// <summary>
        /// Texts last produced by a scan. UpdateTextSource compares Text with them to tell whether
        /// the user has edited a scanned value.
        /// </summary>
        private string _textFromNFCTag;
        private string _textFromBarCode;
        
        /// <summary>
        /// Integer-mode state, created by the integer SetConfiguration. The completion source comes
        /// from CaptureInputAsync, and the result stays null until Set, Clear or Cancel runs.
        /// </summary>
        private IntegerInputConfiguration _integerInputConfiguration;
        private TaskCompletionSource<DataInputResult<INumberInputResult<int>>> _integerTaskCompletionSource;
        private DataInputResult<INumberInputResult<int>> _integerResult;

        /// <summary>
        /// Setting Value on the result property raises ValueChanged, and the handler wired in
        /// SetConfiguration turns that into ValueIsValid and EvaluationMessage.
        /// </summary>
        private IntegerResultExpressionEvaluator _integerExpressionEvaluator;
        private PropertyWithEvent<IntegerResultExpressionEvaluator.EvaluationResult> _integerEvaluationResult;

        private readonly Char[] _allowedChars = ".,0123456789+-*/^%".ToCharArray();
        
        /// <summary>
        /// Decimal-mode counterparts of the integer fields above, used only while CaptureDecimal is
        /// true.
        /// </summary>
        private DecimalInputConfiguration _decimalInputConfiguration;
        private TaskCompletionSource<DataInputResult<INumberInputResult<decimal>>> _decimalTaskCompletionSource;
        private DataInputResult<INumberInputResult<decimal>> _decimalResult;

        private DecimalResultExpressionEvaluator _decimalExpressionEvaluator;
        private PropertyWithEvent<DecimalResultExpressionEvaluator.EvaluationResult> _decimalEvaluationResult;

        #endregion

        #region Initialization

        /// <summary>
        /// Services are checked and stored before InitializeComponent, so the XAML bindings are
        /// built against a fully constructed page.
        /// </summary>
        public XamarinFormsNumberInputPopupPage(
            IBarcodeScanningService barcodeScanningService,
            INFCScanningService nfcScanningService,
            IDataExtractor<INFCTag, string> nfcTagDataExtractor)
        {
            barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));
            nfcTagDataExtractor.AssertNotNull(nameof(nfcTagDataExtractor));

            _barcodeScanningService = barcodeScanningService;
            _nfcScanningService = nfcScanningService;
            _nfcTagDataExtractor = nfcTagDataExtractor;
            
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Optional text shown to the user, copied from the configuration's Message.
        /// </summary>
        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create(
                nameof(Message),
                typeof(string),
                typeof(XamarinFormsNumberInputPopupPage));
        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        /// <summary>
        /// The number expression being edited. It can be typed or filled in by a scan, and every
        /// change triggers evaluation through OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(XamarinFormsNumberInputPopupPage));
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Display text for the configured bounds. It is null when the configuration has no bound
        /// on that side.
        /// </summary>
        public static readonly BindableProperty MinValueTextProperty =
            BindableProperty.Create(
                nameof(MinValueText),
                typeof(string),
                typeof(XamarinFormsNumberInputPopupPage));
        public string MinValueText
        {
            get => (string)GetValue(MinValueTextProperty);
            set => SetValue(MinValueTextProperty, value);
        }

        public static readonly BindableProperty MaxValueTextProperty =
            BindableProperty.Create(
                nameof(MaxValueText),
                typeof(string),
                typeof(XamarinFormsNumberInputPopupPage));
        public string MaxValueText
        {
            get => (string)GetValue(MaxValueTextProperty);
            set => SetValue(MaxValueTextProperty, value);
        }

        /// <summary>
        /// Chooses the mode. True selects the decimal fields and evaluator, and false selects the
        /// integer ones, in every method below that branches on it.
        /// </summary>
        public static readonly BindableProperty CaptureDecimalProperty =
            BindableProperty.Create(
                nameof(CaptureDecimal),
                typeof(bool),
                typeof(XamarinFormsNumberInputPopupPage));
        public bool CaptureDecimal
        {
            get => (bool)GetValue(CaptureDecimalProperty);
            set => SetValue(CaptureDecimalProperty, value);
        }

        /// <summary>
        /// Assigned in SetConfiguration. It can execute only while ValueIsValid is true.
        /// </summary>
        public static readonly BindableProperty SetCommandProperty =
            BindableProperty.Create(
                nameof(SetCommand),
                typeof(System.Windows.Input.ICommand),
                typeof(XamarinFormsNumberInputPopupPage));
        public System.Windows.Input.ICommand SetCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(SetCommandProperty);
            set => SetValue(SetCommandProperty, value);
        }

        public static readonly BindableProperty ClearCommandProperty =
            BindableProperty.Create(
                nameof(ClearCommand),
                typeof(System.Windows.Input.ICommand),
                typeof(XamarinFormsNumberInputPopupPage));
        public System.Windows.Input.ICommand ClearCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(ClearCommandProperty);
            set => SetValue(ClearCommandProperty, value);
        }

        public static readonly BindableProperty CancelCommandProperty =
            BindableProperty.Create(
                nameof(CancelCommand),
                typeof(System.Windows.Input.ICommand),
                typeof(XamarinFormsNumberInputPopupPage));
        public System.Windows.Input.ICommand CancelCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        /// <summary>
        /// Both scan commands get a fixed can-execute value when the page is configured, from the
        /// allowed sources and, for NFC, also from device support.
        /// </summary>
        public static readonly BindableProperty ScanBarcodeCommandProperty =
            BindableProperty.Create(
                nameof(ScanBarcodeCommand),
                typeof(System.Windows.Input.ICommand),
                typeof(XamarinFormsNumberInputPopupPage));
        public System.Windows.Input.ICommand ScanBarcodeCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(ScanBarcodeCommandProperty);
            set => SetValue(ScanBarcodeCommandProperty, value);
        }

        public static readonly BindableProperty ScanNFCTagCommandProperty =
            BindableProperty.Create(
                nameof(ScanNFCTagCommand),
                typeof(System.Windows.Input.ICommand),
                typeof(XamarinFormsNumberInputPopupPage));
        public System.Windows.Input.ICommand ScanNFCTagCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(ScanNFCTagCommandProperty);
            set => SetValue(ScanNFCTagCommandProperty, value);
        }

        /// <summary>
        /// Mirrors whether the last evaluation succeeded and drives whether SetCommand is enabled.
        /// </summary>
        public static readonly BindableProperty ValueIsValidProperty =
            BindableProperty.Create(
                nameof(ValueIsValid),
                typeof(bool),
                typeof(XamarinFormsNumberInputPopupPage));
        public bool ValueIsValid
        {
            get => (bool)GetValue(ValueIsValidProperty);
            set => SetValue(ValueIsValidProperty, value);
        }

        /// <summary>
        /// Holds the formatted preview of a valid number or a localized error text. It is null for
        /// invalid input while Text is empty, so an empty field shows no error.
        /// </summary>
        public static readonly BindableProperty EvaluationMessageProperty =
            BindableProperty.Create(
                nameof(EvaluationMessage),
                typeof(string),
                typeof(XamarinFormsNumberInputPopupPage));
        public string EvaluationMessage
        {
            get => (string)GetValue(EvaluationMessageProperty);
            set => SetValue(EvaluationMessageProperty, value);
        }

        #endregion
        
        #region Configuration and control implementations

        /// <summary>
        /// Puts the page in decimal mode. The evaluator, the result property and its handler are
        /// created before Text is assigned at the end, because that assignment already runs through
        /// OnPropertyChanged and evaluates the initial value.
        /// </summary>
        public void SetConfiguration(DecimalInputConfiguration configuration)
        {
            CaptureDecimal = true;
            
            _decimalInputConfiguration = configuration;
            
            _decimalEvaluationResult = new PropertyWithEvent<DecimalResultExpressionEvaluator.EvaluationResult>();
            _decimalExpressionEvaluator = 
                new DecimalResultExpressionEvaluator(
                    configuration.Min, 
                    configuration.Max, 
                    configuration.DecimalPlaces);

            // Runs after every evaluation. It updates validity and then either builds a preview of
            // the number or picks an error message.
            _decimalEvaluationResult.ValueChanged += (s, value) =>
            {
                ValueIsValid = value.Succeeded;

                if (value.Succeeded)
                {
                    // The number is formatted with the current culture, so the separator can be a
                    // period or a comma. The separator search below checks both.
                    var numberString = value.Number.ToString();
                    
                    // Append placeholders for the decimal places that are still open
                    var stringBuilder = new System.Text.StringBuilder();
                    stringBuilder.Append(numberString);
                    
                    var inputConfiguration = _decimalInputConfiguration;
                    // The preview is padded only when a positive number of decimal places is
                    // configured. A null or zero setting leaves the plain number.
                    if (inputConfiguration.DecimalPlaces.HasValue && inputConfiguration.DecimalPlaces > 0)
                    {
                        // The allowed places are capped at 29 minus the length of the integer
                        // part. Example: 12.5 with 2 places gives floor 12, length 2, full length
                        // 27 and remaining min(27, 2) = 2.
                        var maxLength = 29;
                            
                        var floatingLength = Decimal.Floor(value.Number).ToString().Length;
                        var fullLength = maxLength - floatingLength;
                        var remainingLength = 
                            Math.Min(
                                fullLength, 
                                (int)inputConfiguration.DecimalPlaces.Value);

                        // Takes the larger index of ',' and '.', so -1 means the number has no
                        // separator. For "12.5" this gives 2.
                        var indexOfDecimal =
                            new[] { ',','.' }
                                .Aggregate(-1, (index, a) => Math.Max(index, numberString.IndexOf(a)));

                        // Counts the digits after the separator. For "12.5" the substring ".5" has
                        // length 2, giving 1.
                        var numberLength = indexOfDecimal < 0
                            ? 0
                            : numberString.Substring(indexOfDecimal).Length - 1;
                            
                        // One '-' is appended for each decimal place still open, so 12.5 with 2
                        // places shows as "12.5-". A number without a separator, such as "12",
                        // gets nothing appended.
                        var replacementLeadingLength = remainingLength - numberLength;
                        
                        var replacementString = indexOfDecimal >= 0
                            ? new String('-', replacementLeadingLength)
                            : String.Empty;
                        
                        stringBuilder.Append(replacementString);
                    }
                    
                    EvaluationMessage = stringBuilder.ToString();
                }
                else
                {
                    // Min and max errors insert the configured bound into the format string. Any
                    // reason not listed here throws.
                    var errorMessage =
                        value.ErrorReason switch
                        {
                            DecimalResultExpressionEvaluator.ErrorReason.SystemLimitExceed => Strings
                                .DataInputDecimalDialogErrorMessageSystemLimit,
                            DecimalResultExpressionEvaluator.ErrorReason.MinLimitExceed => String.Format(
                                Strings.DataInputDecimalDialogErrorMessageMinLimit,
                                _decimalInputConfiguration.Min),
                            DecimalResultExpressionEvaluator.ErrorReason.MaxLimitExceed => String.Format(
                                Strings.DataInputDecimalDialogErrorMessageMaxLimit,
                                _decimalInputConfiguration.Max),
                            DecimalResultExpressionEvaluator.ErrorReason.InvalidInput =>
                                String.IsNullOrEmpty(Text)
                                    ? null
                                    : Strings.DataInputDecimalDialogErrorMessageInvalidInput,
                            _ => throw new Exception("This statement shouldn't be reached.")
                        };

                    EvaluationMessage = errorMessage;
                }
            };
            
            // These assignments come after the handler subscription, so the Text assignment
            // produces the first validity and message.
            Title = configuration.Title;
            Message = configuration.Message;
            // A null configured value becomes an empty string, which the evaluator reports as
            // invalid and the handler shows without an error text.
            Text = configuration.Value?.ToString() ?? String.Empty;
            MinValueText = configuration.Min?.ToString();
            MaxValueText = configuration.Max?.ToString();

            // The commands are rebuilt on each configuration. Cancel and Clear are always enabled,
            // and Set follows ValueIsValid.
            CancelCommand = ReactiveUI.ReactiveCommand.Create(Cancel);
            ClearCommand = ReactiveUI.ReactiveCommand.Create(Clear);
            SetCommand = 
                ReactiveUI.ReactiveCommand.Create(
                    Set,
                    this.WhenAnyValue(x => x.ValueIsValid));

            // Observable.Return fixes the can-execute value once. Changes to the allowed sources
            // after configuration have no effect on the command.
            ScanBarcodeCommand =
                ReactiveUI.ReactiveCommand.Create(
                    ScanBarcodeAsync,
                    Observable.Return(
                        configuration.AllowedSources.Contains(NumberSource.Barcode)));

            // NFC is offered only when the device reports support and the configuration allows NFC
            // as a source.
            ScanNFCTagCommand =
                ReactiveUI.ReactiveCommand.Create(
                    ScanNFCTagAsync,
                    Observable.Return(
                        _nfcScanningService.IsSupported && 
                        configuration.AllowedSources.Contains(NumberSource.NFC)));
        }
        
        /// <summary>
        /// Puts the page in integer mode. It follows the same order as the decimal overload: create
        /// the evaluator and handler, then assign Text so the initial value is evaluated. There is
        /// no decimal-place handling here.
        /// </summary>
        public void SetConfiguration(IntegerInputConfiguration configuration)
        {
            CaptureDecimal = false;
            
            _integerInputConfiguration = configuration;
            
            _integerEvaluationResult = new PropertyWithEvent<IntegerResultExpressionEvaluator.EvaluationResult>();
            _integerExpressionEvaluator = 
                new IntegerResultExpressionEvaluator(
                    configuration.Min, 
                    configuration.Max);

            // On success the preview is just the number as a string. Errors are mapped like in
            // decimal mode and use the same localized strings.
            _integerEvaluationResult.ValueChanged += (s, value) =>
            {
                ValueIsValid = value.Succeeded;

                if (value.Succeeded)
                {
                    var number = value.Number.ToString();
                    EvaluationMessage = number;
                }
                else
                {
                    var errorMessage =
                        value.ErrorReason switch
                        {
                            IntegerResultExpressionEvaluator.ErrorReason.SystemLimitExceed => Strings
                                .DataInputDecimalDialogErrorMessageSystemLimit,
                            IntegerResultExpressionEvaluator.ErrorReason.MinLimitExceed => String.Format(
                                Strings.DataInputDecimalDialogErrorMessageMinLimit,
                                _integerInputConfiguration.Min),
                            IntegerResultExpressionEvaluator.ErrorReason.MaxLimitExceed => String.Format(
                                Strings.DataInputDecimalDialogErrorMessageMaxLimit,
                                _integerInputConfiguration.Max),
                            IntegerResultExpressionEvaluator.ErrorReason.InvalidInput =>
                                String.IsNullOrEmpty(Text)
                                    ? null
                                    : Strings.DataInputDecimalDialogErrorMessageInvalidInput,
                            _ => throw new Exception("This statement shouldn't be reached.")
                        };

                    EvaluationMessage = errorMessage;
                }
            };
            
            Title = configuration.Title;
            Message = configuration.Message;
            Text = configuration.Value?.ToString() ?? String.Empty;
            MinValueText = configuration.Min?.ToString();
            MaxValueText = configuration.Max?.ToString();

            CancelCommand = ReactiveUI.ReactiveCommand.Create(Cancel);
            ClearCommand = ReactiveUI.ReactiveCommand.Create(Clear);
            SetCommand = 
                ReactiveUI.ReactiveCommand.Create(
                    Set,
                    this.WhenAnyValue(x => x.ValueIsValid));

            ScanBarcodeCommand =
                ReactiveUI.ReactiveCommand.Create(
                    ScanBarcodeAsync,
                    Observable.Return(
                        configuration.AllowedSources.Contains(NumberSource.Barcode)));

            ScanNFCTagCommand =
                ReactiveUI.ReactiveCommand.Create(
                    ScanNFCTagAsync,
                    Observable.Return(
                        _nfcScanningService.IsSupported && 
                        configuration.AllowedSources.Contains(NumberSource.NFC)));
        }

        /// <summary>
        /// Each call replaces the completion source, and only the latest task is completed. That
        /// happens in OnDisappearingAnimationEnd, not when a command runs.
        /// </summary>
        Task<DataInputResult<INumberInputResult<decimal>>> IInputControl<DecimalInputConfiguration, INumberInputResult<decimal>>.CaptureInputAsync()
        {
            _decimalTaskCompletionSource = new TaskCompletionSource<DataInputResult<INumberInputResult<decimal>>>();
            
            return _decimalTaskCompletionSource.Task;
        }

        Task<DataInputResult<INumberInputResult<int>>> IInputControl<IntegerInputConfiguration, INumberInputResult<int>>.CaptureInputAsync()
        {
            _integerTaskCompletionSource = new TaskCompletionSource<DataInputResult<INumberInputResult<int>>>();
            
            return _integerTaskCompletionSource.Task;
        }
        
        #endregion
        
        #region Overridden

        /// <summary>
        /// Only Text changes matter here. The source is updated first so a scanned value that was
        /// edited is demoted to Keyboard, and then the text is evaluated.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TextProperty.PropertyName)
            {
                UpdateTextSource();
                EvaluateTextValue(Text);
            }
        }
        
        /// <summary>
        /// The entry gets focus only after the appearing animation has finished.
        /// </summary>
        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
            
            Entry.Focus();
        }

        /// <summary>
        /// Completes the pending task for the current mode with the stored result. If the popup
        /// closes without Set, Clear or Cancel, the result is Cancel. TrySetResult leaves an
        /// already completed task unchanged instead of throwing.
        /// </summary>
        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();
            
            if (CaptureDecimal)
            {
                var result = 
                    _decimalResult ??
                    DataInputResult<INumberInputResult<decimal>>.Cancel;

                _decimalTaskCompletionSource.TrySetResult(result);
            }
            else
            {
                var result = 
                    _integerResult ??
                    DataInputResult<INumberInputResult<int>>.Cancel;

                _integerTaskCompletionSource.TrySetResult(result);
            }
        }

        #endregion
        
        #region Private workers

        /// <summary>
        /// Falls back to manual input when the text no longer matches the value
        /// read from a barcode or an NFC tag. The source is part of the final
        /// result together with the text itself.
        /// </summary>
        private void UpdateTextSource()
        {
            // Once the source is Keyboard it stays Keyboard until the next successful scan.
            // Example: a scan fills in "123", the user types "1234" and then deletes back to
            // "123"; the source is still Keyboard.
            if (_numberSource == NumberSource.Keyboard)
                return;
                
            if (_numberSource == NumberSource.Barcode &&
                Text != _textFromBarCode)
            {
                _numberSource = NumberSource.Keyboard;
                return;
            }

            if (_numberSource == NumberSource.NFC &&
                Text != _textFromNFCTag)
            {
                _numberSource = NumberSource.Keyboard;
            }
        }

        /// <summary>
        /// A null text is treated as empty before evaluation. Assigning the result property raises
        /// ValueChanged, which updates ValueIsValid and EvaluationMessage at once.
        /// </summary>
        private void EvaluateTextValue(String text)
        {
            text ??= String.Empty;
            
            if (CaptureDecimal)
            {
                // Using invariant culture since only accepting period or comma to ensure
                // culture calculation between current and user entered culture.
                // Result is set after evaluation is completed!
                _decimalEvaluationResult.Value = 
                    _decimalExpressionEvaluator
                        .Parse(
                            text.Replace(",", "."),
                            CultureInfo.InvariantCulture);
            }
            else
            {
                // The integer evaluator gets the raw text with no separator replacement and no
                // culture argument.
                _integerEvaluationResult.Value = _integerExpressionEvaluator.Parse(text);
            }
        }

        /// <summary>
        /// Only the result is stored here. The popup is closed without awaiting, and the pending
        /// task completes when the disappearing animation ends.
        /// </summary>
        private void Cancel()
        {
            if (CaptureDecimal)
            {
                _decimalResult = DataInputResult<INumberInputResult<decimal>>.Cancel;
            }
            else
            {
                _integerResult = DataInputResult<INumberInputResult<int>>.Cancel;
            }
            
            PopupNavigation.PopAsync(animate: true);
        }

        /// <summary>
        /// Stores Clear, which is a separate outcome from Cancel, so the caller can tell "remove
        /// the value" apart from "keep the old value".
        /// </summary>
        private void Clear()
        {
            if (CaptureDecimal)
            {
                _decimalResult = DataInputResult<INumberInputResult<decimal>>.Clear;
            }
            else
            {
                _integerResult = DataInputResult<INumberInputResult<int>>.Clear;
            }
            
            PopupNavigation.PopAsync(animate: true);
        }

        /// <summary>
        /// Builds the result from the last evaluation, not by parsing Text again. If that
        /// evaluation failed, the outcome is Cancel.
        /// </summary>
        private void Set()
        {
            var __ = Text;
            
            if (CaptureDecimal)
            {
                if (_decimalEvaluationResult.Value.Succeeded)
                {
                    var number = _decimalEvaluationResult.Value.Number;
                    // Only a number whose source is still NFC carries the tag. If the user edited
                    // the scanned text, it becomes a plain keyboard result without a tag.
                    INumberInputResult<decimal> numberInputResult =
                        _numberSource == NumberSource.NFC
                            ? new NFCDecimalNumberInputResult
                            {
                                Number = number,
                                NumberSource = _numberSource,
                                Tag = _nfcTag
                            }
                            : new DecimalNumberInputResult
                            {
                                Number = number,
                                NumberSource = _numberSource
                            };

                    _decimalResult = DataInputResult<INumberInputResult<decimal>>.Set(numberInputResult);
                }
                else
                {
                    _decimalResult = DataInputResult<INumberInputResult<decimal>>.Cancel;
                }
            }
            else
            {
                if (_integerEvaluationResult.Value.Succeeded)
                {
                    var number = _integerEvaluationResult.Value.Number;
                    INumberInputResult<int> numberInputResult = 
                        _numberSource == NumberSource.NFC
                            ? new NFCIntegerNumberInputResult
                            {
                                Number = number,
                                NumberSource = _numberSource,
                                Tag = _nfcTag
                            }
                            : new IntegerNumberInputResult
                            {
                                Number = number,
                                NumberSource = _numberSource
                            };

                    _integerResult = DataInputResult<INumberInputResult<int>>.Set(numberInputResult);
                }
                else
                {
                    _integerResult = DataInputResult<INumberInputResult<int>>.Cancel;
                }
            }
            
            PopupNavigation.PopAsync(animate: true);
        }
        
        /// <summary>
        /// The scanned text goes through the same path as typed text, because assigning Text
        /// triggers UpdateTextSource and evaluation.
        /// </summary>
        private async Task ScanBarcodeAsync()
        {
            try
            {
                var configuration = 
                    new BarcodeScanningConfiguration.Builder
                    {
                        // Only one-dimensional barcodes, such as EAN-13, are scanned.
                        BarcodeFormat = BarcodeFormat.OneDimension
                    }.Build();

                // Only one-dimensional codes are requested. The scanned text is then evaluated like typed
                // input, so the same limits and decimal-place rules apply.
                var result =
                    await _barcodeScanningService.ScanBarcodeAsync(configuration);
                
                // A null or empty scan leaves the text, the source and the cached values
                // unchanged.
                if (String.IsNullOrEmpty(result))
                    return;

                // Cache these values for evaluation cross check when final
                // result is being evaluated.
                _textFromBarCode = result;
                // The source and the cached text must be set before Text. Otherwise
                // UpdateTextSource would compare the new text with a stale cache and reset the
                // source to Keyboard.
                _numberSource = NumberSource.Barcode;
                
                Text = result;
            }
            catch (OperationCanceledException)
            {
                // Do nothing
            }
        }

        private async Task ScanNFCTagAsync()
        {
            try
            {
                var configuration = new NFCScanningConfiguration.Builder
                {
                    Message = Observable.Return(global::Presentation.Resources.i18n.Strings.NFCScannerInputMethodHelperMessage)
                }.Build();
                
                // Waits for the first tag the service emits. If the sequence ends without a tag,
                // FirstOrDefaultAsync yields null.
                var tag = await _nfcScanningService
                    .ReadNFCTags(configuration)
                    .Take(1)
                    .FirstOrDefaultAsync();

                if (tag is null)
                    return;

                // A tag that cannot be extracted is ignored, and the current text and source stay
                // as they are.
                if (_nfcTagDataExtractor.CanExtract(tag))
                {
                    // Cache these values for evaluation cross check when final
                    // result is being evaluated.
                    _numberSource = NumberSource.NFC;
                    // As with barcodes, the source, tag and extracted text are cached before Text
                    // is assigned, so the change keeps NFC as the source.
                    _nfcTag = tag;
                    _textFromNFCTag = _nfcTagDataExtractor.Extract(tag);
                    
                    Text = _textFromNFCTag;
                }
            }
            catch (OperationCanceledException)
            {
                // Do nothing
            }
        }

        #endregion
        
        #region Private classes
        
        /// <summary>
        /// Result types returned through the completion sources. The NFC variants derive from the
        /// plain ones and add the tag that was read.
        /// </summary>
        private class IntegerNumberInputResult : INumberInputResult<Int32>
        {
            public int Number { get; set; }
            public NumberSource NumberSource { get; set; }
        }
        
        private class NFCIntegerNumberInputResult : IntegerNumberInputResult, INFCNumberInputResult<Int32>
        {
            public INFCTag Tag { get; set; }

        }
        
        private class DecimalNumberInputResult : INumberInputResult<decimal>
        {
            public decimal Number { get; set; }
            public NumberSource NumberSource { get; set; }
        }
        
        private class NFCDecimalNumberInputResult : DecimalNumberInputResult, INFCNumberInputResult<decimal>
        {
            public INFCTag Tag { get; set; }

        }

        #endregion
    }
}
