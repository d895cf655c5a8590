/*
 * Builds the view for an inline signature field in code rather than XAML. An image-based field
 * editor is bound by path to the signature field view model's label, mandatory flag, editability,
 * signature image and change command, and two toolbar buttons are added for changing and clearing.
 * The styles and font icons come from shared helpers that look up resources first on this view and
 * its ancestors, then on the application.
 */
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Resources.FontIcon;

using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;

using CommandExecutabilityToVisibilityBehavior = TalreRen.Toolkit.XF.Behaviors.CommandExecutabilityToVisibilityBehavior;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
	public partial class InlineEditorFormViewerControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.Control.InlineEditor.InlineEditorFormViewerControlViewModel>, IFormViewerControlView
	{
		/// <summary>
		/// The bindings set no source, so they resolve against the wrapper's binding context, which
		/// its content inherits.
		/// </summary>
		private object LoadSignatureFieldTemplate ( )
		{
			var fieldEditor = new ImageBasedWithButtonsFieldEditorContentView ( )
				.Bind (
					ImageBasedWithButtonsFieldEditorContentView.FieldLabelProperty,
					nameof ( FormViewerInlineSignatureFieldViewModel.FieldLabel ) );
			// The icon is assigned once and not bound, so it stays fixed whatever the view model
			// holds.
			fieldEditor.FieldLabelIcon = (FontIcon)GetFontIcon ( "Signature" );
			// The image source uses the nested path "Signature.AsyncResourceLoader". Its converter
			// instance is obtained by calling ProvideValue on the converter markup extension.
			fieldEditor
				.Bind (
					ImageBasedWithButtonsFieldEditorContentView.IsMandatoryProperty,
					nameof ( FormViewerInlineSignatureFieldViewModel.IsMandatory ) )
				.Bind (
					VisualElement.IsEnabledProperty,
					nameof ( FormViewerInlineSignatureFieldViewModel.IsEditable ) )
				.Bind (
					ImageBasedWithButtonsFieldEditorContentView.SourceProperty,
					"Signature.AsyncResourceLoader",
					converter: ( (IMarkupExtension<IValueConverter>)new StreamProviderToImageSourceConverter ( ) ).ProvideValue ( null ) )
				.Bind (
					ImageBasedWithButtonsFieldEditorContentView.OnTapCommandProperty,
					nameof ( FormViewerInlineSignatureFieldViewModel.ChangeSignatureCommand ) );

			// Tapping the editor and this first button both run the same change command.
			fieldEditor.RightToolbarViews.Add (
				CreateToolbarButton ( nameof ( FormViewerInlineSignatureFieldViewModel.ChangeSignatureCommand ), "Signature" ) );
			fieldEditor.RightToolbarViews.Add (
				CreateToolbarButton ( nameof ( FormViewerInlineSignatureFieldViewModel.ClearFieldCommand ), "Delete" ) );

			return new BaseContentView<FormViewerInlineSignatureFieldViewModel> ( )
			{
				Style = (Style)FindResource ( "FieldContentView" ),
				Content = fieldEditor
			};
		}

		private ImageButton CreateToolbarButton ( string commandPath, string iconName )
		{
			var button = new ImageButton ( )
			{
				Style = (Style)FindResource ( "ImageFieldFloatingActionImageButtonStyle" )
			}
				.Bind ( ImageButton.CommandProperty, commandPath );

			var icon = new FontImageSource ( );
			// Style and icon are set as Apply attached properties on the FontImageSource.
			icon.SetValue ( Apply.StyleProperty, FindResource ( "ImageFieldFloatingActionButtonFontImageSourceStyle" ) );
			icon.SetValue ( Apply.FontIconProperty, GetFontIcon ( iconName ) );
			button.Source = icon;

			// The behavior is bound to the same command path as the button.
			button.Behaviors.Add (
				new CommandExecutabilityToVisibilityBehavior ( )
					.Bind ( CommandExecutabilityToVisibilityBehavior.CommandProperty, commandPath ) );

			return button;
		}

		private static object GetFontIcon ( string iconName ) =>
			( (IMarkupExtension)new FontIconRegistryExtension ( ) { IconName = iconName } ).ProvideValue ( null );

		private object FindResource ( string key )
		{
			// The nearest match wins. For example, a key defined both on this view and on its page
			// resolves to this view's value.
			for ( Element element = this; element != null; element = element.Parent )
				if ( element is VisualElement visualElement && visualElement.Resources.TryGetValue ( key, out var value ) )
					return value;

			return Application.Current.Resources.Get ( key );
		}
	}
}
