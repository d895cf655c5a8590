/*
 * Builds the data template for a checkbox field in the inline editor. Each view made from it wraps
 * a CheckboxView in a content view typed to the checkbox field view model. The checked state,
 * enabled state, tap command and label text are bound to that view model's properties.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
	public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
	{
		private DataTemplate CreateCheckboxFieldTemplate()
		{
			// CheckBox
			return new DataTemplate(() =>
			{
				var contentView = new BaseContentView<FormViewerInlineCheckboxFieldViewModel>
				{
					Style = (Style) Application.Current.Resources.Get("FieldContentView")
				};
				
				var checkBoxView = new CheckboxView
				{
					VerticalOptions = LayoutOptions.Center,
					Margin = (Thickness) Application.Current.Resources.Get("SmallMarginLeftRight"),
				};

				// Binding paths are relative, so they resolve against whatever binding context the
				// created view receives.
				checkBoxView.SetBinding(CheckboxView.IsCheckedProperty, new Binding("IsChecked"));
				checkBoxView.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
				// The command is set through the TouchEffect attached property, not a property of
				// CheckboxView.
				checkBoxView.SetBinding(TouchEffect.CommandProperty, new Binding("ChangeStateCommand"));
				
				// The label shows FieldLabel, then a space, then IsMandatory after
				// IsMandatoryConverter has converted it.
				var mb = new MultiBinding {StringFormat = "{0} {1}"};
				mb.Bindings.Add(new Binding("FieldLabel"));

				var isMandatoryBinding = new Binding("IsMandatory");

				isMandatoryBinding.Converter = (IValueConverter) Application.Current.Resources.Get("IsMandatoryConverter");

				mb.Bindings.Add(isMandatoryBinding);

				checkBoxView.SetBinding(CheckboxView.TextProperty, mb);

				contentView.Content = checkBoxView;

				return contentView;
			});
		}
	}
}
