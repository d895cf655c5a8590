/*
 * Builds in code the item view for a decimal field on the auto-fill editor page: a read-only
 * single-line text editor, placed inside an auto-fill wrapper, placed inside a content view typed
 * for the decimal field view model. The wrapper binds to the inherited context's Behavior and
 * IsEditable, while the inner editor takes the wrapper's context through an ancestor lookup and
 * shows Value, FieldLabel and IsMandatory.
 */
namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
	using global::Presentation.ViewModel.Issue.AddEdit.AutoFill;
	using global::Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
	using global::TalreRen.Forms.Behaviors;
	using global::TalreRen.Forms.Controls.Field;
	using global::TalreRen.Forms.Converters;
	using global::TalreRen.Forms.View.Base;
	using global::TalreRen.Toolkit.XF.Controls.Field;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;

	public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
	{
		private sealed partial class DecimalFieldTemplate
		{
			/// <summary>
			/// Each call creates a new set of the three views, so every templated item gets its own
			/// instances.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var singleLineTextBasedFieldEditorContentView = new SingleLineTextBasedFieldEditorContentView();
				var autoFillFieldEditorWrapperContentView = new AutoFillFieldEditorWrapperContentView();
				var baseContentView_IssueAutoFillDecimalFieldViewModel = new BaseContentView<IssueAutoFillDecimalFieldViewModel>();

				autoFillFieldEditorWrapperContentView.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));

				// The converter instance comes from its markup-extension ProvideValue, called with
				// no service provider; the converter at 29 is obtained the same way.
				IValueConverter switchValueCommandConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null);
				autoFillFieldEditorWrapperContentView.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding("Behavior", converter: switchValueCommandConverter));

				IValueConverter checkFieldEditabilityCommandConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);
				autoFillFieldEditorWrapperContentView.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: checkFieldEditabilityCommandConverter));

				autoFillFieldEditorWrapperContentView.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

				var wrapperSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView));
				// The editor finds its context by locating the enclosing wrapper in the visual
				// tree. This resolves only after the editor is placed under the wrapper at 41.
				singleLineTextBasedFieldEditorContentView.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: wrapperSource));
				singleLineTextBasedFieldEditorContentView.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
				singleLineTextBasedFieldEditorContentView.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
				singleLineTextBasedFieldEditorContentView.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
				// The editor is always read-only, so its text comes only from Value through
				// ReadOnlyText.
				singleLineTextBasedFieldEditorContentView.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

				autoFillFieldEditorWrapperContentView.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, singleLineTextBasedFieldEditorContentView);
				baseContentView_IssueAutoFillDecimalFieldViewModel.SetValue(ContentView.ContentProperty, autoFillFieldEditorWrapperContentView);
				return baseContentView_IssueAutoFillDecimalFieldViewModel;
			}
		}
	}
}
