/*
 * Declares the bindable properties of a text input popup page, builds its layout in code, and
 * reads text from an NFC tag. InitializeComponent wires background taps to CancelCommand and binds
 * the control template to MultiLine, so the layout switches between a multi-line editor and the
 * single-line popup content. GetTextFromNFCTagAsync waits for one tag from the scanning service.
 * If the extractor accepts the tag, it records the NFC source, the tag and the extracted text in
 * fields, then writes Text. The private result classes carry the text and its source, plus the tag
 * for NFC input.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Xamarin.Forms.DataInput;
using Presentation.Resources.i18n;
using Rg.Plugins.Popup.Pages;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.DataInput
{
	/// <summary>
	/// Represents a popup page for collecting text input from the user.
	/// </summary>
	public partial class XamarinFormsTextInputPopupPage : BasePopupPage, ITextInputControl
	{
		public static readonly BindableProperty MessageProperty = BindableProperty.Create ( nameof ( Message ),
																							 typeof ( string ),
																							 typeof ( XamarinFormsTextInputPopupPage ) );

		public static readonly BindableProperty TextProperty = BindableProperty.Create ( nameof ( Text ),
																							typeof ( string ),
																							typeof ( XamarinFormsTextInputPopupPage ) );

		public static readonly BindableProperty MultiLineProperty = BindableProperty.Create ( nameof ( MultiLine ),
																									 typeof ( bool ),
																									 typeof ( XamarinFormsTextInputPopupPage ) );

		public static readonly BindableProperty SetCommandProperty = BindableProperty.Create ( nameof ( SetCommand ),
																								   typeof ( ICommand ),
																								   typeof ( XamarinFormsTextInputPopupPage ) );

		public static readonly BindableProperty ClearCommandProperty = BindableProperty.Create ( nameof ( ClearCommand ),
																									 typeof ( ICommand ),
																									 typeof ( XamarinFormsTextInputPopupPage ) );

		public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create ( nameof ( CancelCommand ),
																									 typeof ( ICommand ),
																									 typeof ( XamarinFormsTextInputPopupPage ) );

		public static readonly BindableProperty ScanBarcodeCommandProperty = BindableProperty.Create ( nameof ( ScanBarcodeCommand ),
																										 typeof ( ICommand ),
																										 typeof ( XamarinFormsTextInputPopupPage ) );

		public static readonly BindableProperty ScanNFCTagCommandProperty = BindableProperty.Create ( nameof ( ScanNFCTagCommand ),
																									   typeof ( ICommand ),
																									   typeof ( XamarinFormsTextInputPopupPage ) );

		/// <summary>
		/// When unset, the value matches the default font size of a plain Editor.
		/// </summary>
		public static readonly BindableProperty EditorFontSizeProperty = BindableProperty.Create ( nameof ( EditorFontSize ),
																										 typeof ( double ),
																										 typeof ( XamarinFormsTextInputPopupPage ),
																										 Editor.FontSizeProperty.DefaultValue );

		private XamarinFormsTextInputPopupPage This_XamarinFormsTextInputPopupPage;

		private void InitializeComponent ( )
		{
			This_XamarinFormsTextInputPopupPage = this;

			// Padding is read from application resources under the PopupPageContentMargin key and
			// cast to Thickness.
			this.Padding = ( Thickness ) Application.Current.Resources.Get ( "PopupPageContentMargin" );

			// Tapping the popup background runs CancelCommand, so dismissing from outside the
			// popup acts like cancelling.
			this.SetBinding ( PopupPage.BackgroundClickedCommandProperty,
							  new Binding ( nameof ( CancelCommand ), source: this ) );

			// MultiLine true selects the template built by CreateMultiLineTemplateContent, and
			// false selects LoadPopupContentTemplate. Both templates are created once, here.
			BoolToObjectConverter templateConverter = new BoolToObjectConverter
			{
				TrueObject  = new ControlTemplate ( CreateMultiLineTemplateContent ),
				FalseObject = new ControlTemplate ( LoadPopupContentTemplate )
			};

			// The binding source is the page itself, so changing MultiLine at runtime replaces the
			// whole control template.
			this.SetBinding ( TemplatedPage.ControlTemplateProperty,
							  new Binding ( nameof ( MultiLine ), converter: templateConverter, source: this ) );
		}

		private async Task GetTextFromNFCTagAsync ( )
		{
			// A cancelled scan throws OperationCanceledException, which is swallowed, so
			// cancelling ends the method with no state changed.
			try
			{
				// Take(1) completes the sequence after the first tag. FirstOrDefaultAsync returns
				// null if the sequence completes with no tag.
				INFCTag nfcTag = await _nfcScanningService
										.ReadNFCTags ( new NFCScanningConfiguration.Builder { Message = Observable.Return ( Strings.NFCScannerInputMethodHelperMessage ) }.Build ( ) )
										.Take ( 1 )
										.FirstOrDefaultAsync ( );

				// A null tag or one the extractor cannot read leaves Text and the recorded source
				// untouched.
				if ( nfcTag != null && _nfcTagDataExtractor.CanExtract ( nfcTag ) )
				{
					_textSource     = TextSource.NFC;
					_nfcTag         = nfcTag;
					_textFromNFCTag = _nfcTagDataExtractor.Extract ( nfcTag );

					// Text is assigned last, after the source and tag are stored.
					this.Text = _textFromNFCTag;
				}
			}
			catch ( OperationCanceledException ) { }
		}

		private class TextInputResult : ITextInputResult
		{
			public string Text { get; set; }

			public TextSource TextSource { get; set; }
		}

		/// <summary>
		/// Adds the scanned tag to the plain result when the text came from NFC.
		/// </summary>
		private class NFCTextInputResult : TextInputResult, INFCTextInputResult
		{
			public INFCTag Tag { get; set; }
		}
	}
}
