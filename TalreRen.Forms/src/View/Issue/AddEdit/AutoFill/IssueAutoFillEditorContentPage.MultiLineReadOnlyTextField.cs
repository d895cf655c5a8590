/*
 * Builds the data template for a multi-line text field that the issue auto-fill editor page shows
 * read-only. Each item nests a text editor inside an auto-fill wrapper, which sits inside a view
 * typed for the read-only text field view model. The editor's bindings resolve against its nearest
 * wrapper ancestor's context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.Converters;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage : global::TalreRen.Forms.View.Base.BaseContentPage<global::Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel>
    {
        private static DataTemplate CreateMultiLineReadOnlyTextFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var fieldEditor = new MultiLineTextBasedFieldEditorContentView();
                // The editor's context is found by walking up to the nearest wrapper, so Value,
                // FieldLabel and IsMandatory resolve against that wrapper's context.
                fieldEditor.SetBinding(BindableObject.BindingContextProperty,
                    new Binding("BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
                // Read-only is set here and again on the wrapper, and the editor is disabled, so
                // the value is shown but cannot be changed.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);

                IMarkupExtension<IValueConverter> converterExtension = new AutoFillBehaviorCheckFieldEditabilityCommandConverter();
                // The converter is a markup extension, so ProvideValue is called directly, with no
                // service provider, to get it outside XAML.
                IValueConverter editabilityConverter = converterExtension.ProvideValue(null);

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                // Behavior is converted into the command the wrapper uses to check whether the
                // field is editable.
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: editabilityConverter));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

                // The returned view hosts the wrapper as its content.
                var view = new BaseContentView<IssueAutoFillReadOnlyTextFieldViewModel>();
                view.SetValue(ContentView.ContentProperty, wrapper);
                return view;
            });
        }
    }
}
