/*
 * Builds the view for a user-list auto-fill field: a read-only single-line text editor shows the
 * field's value, label and mandatory flag. That editor sits inside a wrapper whose commands come
 * from the field's Behavior and whose enabled state follows IsEditable. The wrapper is placed in a
 * content view typed on the user-list field view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Toolkit.XF.Controls.Field;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        static object CreateDataTemplate()
        {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // The editor takes its binding context from the nearest
            // AutoFillFieldEditorWrapperContentView ancestor, so its Value, FieldLabel and
            // IsMandatory paths resolve against the same context as that wrapper.
            fieldEditor.SetBinding(
                BindableObject.BindingContextProperty,
                new Binding(
                    nameof(BindableObject.BindingContext),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormAutoFillUserListFieldViewModel.Value));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(FormAutoFillUserListFieldViewModel.FieldLabel));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(FormAutoFillUserListFieldViewModel.IsMandatory));
            // The read-only flag is fixed rather than bound, so the displayed value cannot be
            // typed over here.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            // These converters are markup extensions, and ProvideValue(null) is called without a
            // service provider to get the IValueConverter each one supplies.
            IMarkupExtension<IValueConverter> switchValueConverter = new AutoFillBehaviorSwitchValueCommandConverter();
            IMarkupExtension<IValueConverter> checkFieldEditabilityConverter = new AutoFillBehaviorCheckFieldEditabilityCommandConverter();

            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, nameof(FormAutoFillUserListFieldViewModel.Behavior));
            // Both commands come from the one Behavior property, each through its own converter.
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, nameof(FormAutoFillUserListFieldViewModel.Behavior), converter: switchValueConverter.ProvideValue(null));
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, nameof(FormAutoFillUserListFieldViewModel.Behavior), converter: checkFieldEditabilityConverter.ProvideValue(null));
            wrapper.SetBinding(VisualElement.IsEnabledProperty, nameof(FormAutoFillUserListFieldViewModel.IsEditable));
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

            // The wrapper's bindings resolve against whatever binding context this outer view
            // passes down to its Content.
            return new BaseContentView<FormAutoFillUserListFieldViewModel>
            {
                Content = wrapper
            };
        }
    }
}
