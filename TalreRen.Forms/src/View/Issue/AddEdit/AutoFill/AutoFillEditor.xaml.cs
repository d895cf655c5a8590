/*
 * Builds, in code, the item template that shows an auto-fill text field as a read-only single-line
 * editor inside an auto-fill wrapper view. The wrapper binds to the field view model's Behavior
 * and IsEditable, and the inner editor borrows the wrapper's binding context.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill {
	public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel> {
		private static DataTemplate CreateTextFieldTemplate() {
			return new DataTemplate(() => {
				// The editor's BindingContext is bound to that of its nearest
				// AutoFillFieldEditorWrapperContentView ancestor. Its Value, FieldLabel and
				// IsMandatory bindings then resolve against the same field view model as the
				// wrapper.
				var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
				fieldEditor.SetBinding(BindableObject.BindingContextProperty,
					new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueAutoFillTextFieldViewModel.Value));
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueAutoFillTextFieldViewModel.FieldLabel));
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueAutoFillTextFieldViewModel.IsMandatory));
				// IsReadOnly is set to a fixed true rather than bound, so Value is shown through
				// ReadOnlyText.
				fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

				// Each converter is obtained by calling ProvideValue on its markup extension with
				// a null service provider.
				var switchValueConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null);
				var checkEditabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

				var wrapper = new AutoFillFieldEditorWrapperContentView();
				// Behavior feeds three wrapper bindings: the attached behavior property directly,
				// and the two command properties through the converters above.
				wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, nameof(BaseIssueAutoFillFieldViewModel.Behavior));
				wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
					new Binding(nameof(BaseIssueAutoFillFieldViewModel.Behavior), converter: switchValueConverter));
				wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
					new Binding(nameof(BaseIssueAutoFillFieldViewModel.Behavior), converter: checkEditabilityConverter));
				wrapper.SetBinding(VisualElement.IsEnabledProperty, nameof(BaseIssueAutoFillFieldViewModel.IsEditable));
				wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

				// The root view takes the item's binding context, which the wrapper and, through
				// it, the editor then use.
				return new BaseContentView<IssueAutoFillTextFieldViewModel> {
					Content = wrapper
				};
			});
		}
	}
}
