/*
 * Shows a popup where the user enters text by keyboard, by barcode scan or from an NFC tag, and
 * hands the outcome to the caller as a task. SetConfiguration must run first: it fills the page
 * and creates the completion source that CaptureInputAsync returns. The Cancel, Clear and Set
 * handlers only record a result and close the popup. OnDisappearingAnimationEnd then completes the
 * task, so the caller resumes after the popup has gone. The _textSource field tracks where the
 * current text came from, and edits to the text can switch it back to keyboard.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Contract.Navigation;
using ApplicationService.Xamarin.Forms.DataInput;

using Common.Contract.Storage;
using Common.Extension;

using Presentation.Contract.Extractor;

using ReactiveUI;

using Rg.Plugins.Popup.Services;

using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Extensions;

using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Effects.Touch;
using Xamarin.Forms;

namespace TalreRen.Forms.Implementation.ApplicationService.DataInput
{
    public partial class XamarinFormsTextInputPopupPage : BasePopupPage, ITextInputControl
    {
        //
        // Fields
        //

        private const float _minFontSize = 5.0f;
        /// <summary>
        /// Pinch zoom clamps the editor font size to this range; _minFontSize is the lower bound.
        /// </summary>
        private const float _maxFontSize = 40.0f;

        /// <summary>
        /// Storage key under which the last pinched font size is kept as a string, shared by the
        /// pinch handler and CaptureInputAsync.
        /// </summary>
        private const string _textInputServiceFontSizeStorageKey = "TextInputServiceFontSizeStorageKey";

        private readonly IBarcodeScanningService _barcodeScanningService;
        private readonly INFCScanningService _nfcScanningService;
        private readonly IDataExtractor<INFCTag, string> _nfcTagDataExtractor;
        private readonly IStorageService<string, string> _storageService;

        private TextInputConfiguration _configuration;
        /// <summary>
        /// Created anew on each SetConfiguration, so a reused page hands out a fresh task per
        /// configuration.
        /// </summary>
        private TaskCompletionSource<DataInputResult<ITextInputResult>> _taskCompletionSource;

        /// <summary>
        /// Stays null until a handler runs; a null value at close becomes Cancel.
        /// </summary>
        private DataInputResult<ITextInputResult> _result;

        private TextSource _textSource;

        /// <summary>
        /// The scanned value is kept so UpdateTextSource can tell whether the user has since edited
        /// the text.
        /// </summary>
        private string _textFromBarCode;
        private string _textFromNFCTag;

        private INFCTag _nfcTag;

        //
        // Properties
        //

        public string Message
        {
            set => SetValue(MessageProperty, value);
            get => (string)GetValue(MessageProperty);
        }

        public string Text
        {
            set => SetValue(TextProperty, value);
            get => (string)GetValue(TextProperty);
        }

        public bool MultiLine
        {
            set => SetValue(MultiLineProperty, value);
            get => (bool)GetValue(MultiLineProperty);
        }

        public ICommand SetCommand
        {
            set => SetValue(SetCommandProperty, value);
            get => (ICommand)GetValue(SetCommandProperty);
        }

        public ICommand ClearCommand
        {
            set => SetValue(ClearCommandProperty, value);
            get => (ICommand)GetValue(ClearCommandProperty);
        }

        public ICommand CancelCommand
        {
            set => SetValue(CancelCommandProperty, value);
            get => (ICommand)GetValue(CancelCommandProperty);
        }

        public ICommand ScanBarcodeCommand
        {
            set => SetValue(ScanBarcodeCommandProperty, value);
            get => (ICommand)GetValue(ScanBarcodeCommandProperty);
        }

        public ICommand ScanNFCTagCommand
        {
            set => SetValue(ScanNFCTagCommandProperty, value);
            get => (ICommand)GetValue(ScanNFCTagCommandProperty);
        }

        public double EditorFontSize
        {
            set => SetValue(EditorFontSizeProperty, value);
            get => (double)GetValue(EditorFontSizeProperty);
        }

        //
        // Constructors
        //

        public XamarinFormsTextInputPopupPage(
            IBarcodeScanningService barcodeScanningService,
            INFCScanningService nfcScanningService,
            IDataExtractor<INFCTag, string> nfcTagDataExtractor,
            IStorageService<string, string> storageService)
        {
            barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));
            nfcTagDataExtractor.AssertNotNull(nameof(nfcTagDataExtractor));
            storageService.AssertNotNull(nameof(storageService));

            _barcodeScanningService = barcodeScanningService;
            _nfcScanningService = nfcScanningService;
            _nfcTagDataExtractor = nfcTagDataExtractor;
            _storageService = storageService;

            // InitializeComponent runs after the services are stored, so template code that runs
            // during it can already use them.
            InitializeComponent();
        }

        //
        // Methods
        //

        public Task<DataInputResult<ITextInputResult>> CaptureInputAsync()
        {
            // The stored font size is restored in the background, so the task is returned at once.
            // The size is applied on the main thread because EditorFontSize is a bindable
            // property. A missing or unparsable value leaves the default size.
            Task.Run(async () =>
            {
                if (await _storageService.ContainsAsync(_textInputServiceFontSizeStorageKey))
                {
                    var fontSizeResult = await _storageService.RestoreAsync(_textInputServiceFontSizeStorageKey);

                    if (float.TryParse(fontSizeResult, out var fontSize))
                    {
                        Device.BeginInvokeOnMainThread(() => EditorFontSize = fontSize);
                    }
                }
            });

            // This task completes only in OnDisappearingAnimationEnd, with whatever result was
            // recorded by then.
            return _taskCompletionSource.Task;
        }

        public void SetConfiguration(TextInputConfiguration configuration)
        {
            _configuration = configuration;
            _taskCompletionSource = new TaskCompletionSource<DataInputResult<ITextInputResult>>();

            Title = configuration.Title;

            Text = configuration.Text;
            Message = configuration.Message;
            MultiLine = configuration.MultiLine;

            CancelCommand = ReactiveCommand.Create(Cancel);
            ClearCommand = ReactiveCommand.Create(Clear);
            SetCommand = ReactiveCommand.Create(Set);

            // Observable.Return yields a single fixed value, so whether a scan command can run is
            // decided once, here, and not re-evaluated later.
            ScanBarcodeCommand = ReactiveCommand.Create(
                ScanBarcodeAsync,
                Observable.Return(_configuration.AllowedSources.Contains(TextSource.Barcode)));

            ScanNFCTagCommand = ReactiveCommand.Create(
                GetTextFromNFCTagAsync,
                Observable.Return(_nfcScanningService.IsSupported &&
                                  _configuration.AllowedSources.Contains(TextSource.NFC)));            
        }

        //
        // Overrides
        //

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Every change to Text, whether typed or set by a scan, passes through here so the
            // text source can be re-evaluated.
            if (propertyName == TextProperty.PropertyName)
            {
                UpdateTextSource();
            }
        }

        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();

            // The multi-line layout uses an Editor and the single-line layout uses an Entry. If
            // the named element is absent from the template, nothing gets focus.
            VisualElement textInputElement = MultiLine ? 
                (VisualElement)this.FindTemplateElementByName<Xamarin.Forms.Editor>("Editor") :
                this.FindTemplateElementByName<Xamarin.Forms.Entry>("Entry");

            textInputElement?.Focus();
        }

        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();

            // If the popup closed without a handler running, the caller receives Cancel.
            // TrySetResult does not throw if the task is already complete.
            var result = _result ?? DataInputResult<ITextInputResult>.Cancel;
            _taskCompletionSource.TrySetResult(result);
        }

        //
        // Update
        //

        private void UpdateTextSource()
        {
            // Keyboard is final: once text is treated as typed, no later change moves it back to
            // another source.
            if (_textSource == TextSource.Keyboard)
            {
                return;
            }

            // Example: a scan sets Text to "ABC" and the source stays Barcode, because Text equals
            // _textFromBarCode. Typing "ABCD" then makes them differ, and the source becomes
            // Keyboard.
            if (_textSource == TextSource.Barcode &&
                Text != _textFromBarCode)
            {
                _textSource = TextSource.Keyboard;
            }
        }

        //
        // Handlers
        //

        private void Cancel()
        {
            _result = DataInputResult<ITextInputResult>.Cancel;
            // Closing the popup is enough here; the task is completed later, in
            // OnDisappearingAnimationEnd.
            PopupNavigation.PopAsync();
        }

        private void Clear()
        {
            _result = DataInputResult<ITextInputResult>.Clear;
            PopupNavigation.PopAsync();
        }

        private void Set()
        {
            var originalText = Text;

            ITextInputResult textInputResult;

            // Only an NFC source gets the richer result that carries the tag that was read.
            if (_textSource == TextSource.NFC)
            {
                textInputResult = new NFCTextInputResult()
                {
                    Text = originalText,
                    TextSource = _textSource,

                    Tag = _nfcTag
                };
            }
            else
            {
                textInputResult = new TextInputResult()
                {
                    Text = originalText,
                    TextSource = _textSource
                };
            }

            _result = DataInputResult<ITextInputResult>.Set(textInputResult);

            PopupNavigation.PopAsync();
        }

        private async Task ScanBarcodeAsync()
        {
            try
            {
                var result = await _barcodeScanningService.ScanBarcodeAsync(
                    new BarcodeScanningConfiguration.Builder
                    {
                        BarcodeFormat = BarcodeFormat.TwoDimensions,
                    }.Build());

                // A null or empty scan leaves both the text and its source unchanged.
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }

                // The order matters: the source and _textFromBarCode are set before Text. The Text
                // change then triggers UpdateTextSource, which sees matching values and keeps
                // Barcode. Assigning Text first would compare against the old scan and fall back
                // to Keyboard.
                _textSource = TextSource.Barcode;

                _textFromBarCode = result;
                Text = result;
            }
            catch (OperationCanceledException)
            {
                // Do nothing.
            }
        }

        private void PinchGestureRecognizer_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            var contentView = sender as ContentView;

            // Pinch only resizes a ContentView that wraps an Editor, so a single-line Entry
            // ignores it.
            if (!(contentView?.Content is Xamarin.Forms.Editor editor))
            {
                return;
            }

            var fontSize = editor.FontSize;
            // Example: size 20 with scale 1.5 gives 30; scale 3 would give 60, which is clamped to
            // 40. Scale 0.1 would give 2, which is raised to 5.
            var newFontSize = Math.Max(_minFontSize, Math.Min(fontSize * e.Scale, _maxFontSize));
            
            // The save is started without awaiting it. The value is written as text, so
            // CaptureInputAsync can parse it back with float.TryParse.
            _storageService.SaveAsync(_textInputServiceFontSizeStorageKey, newFontSize.ToString());

            EditorFontSize = newFontSize;
        }
    }
}
