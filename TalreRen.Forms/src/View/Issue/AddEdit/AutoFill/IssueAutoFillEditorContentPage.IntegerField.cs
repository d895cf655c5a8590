/*
 * Builds the data template for an integer auto-fill field, showing its value as read-only text
 * inside a wrapper view that carries the auto-fill controls. The editor takes its binding context
 * from the enclosing wrapper, and both bind by property name to the integer field view model's
 * Value, FieldLabel, IsMandatory, Behavior and IsEditable. The field's Behavior is bound once as
 * is and again through two converters that supply the wrapper's switch-value and check-editability
 * commands.
 */
using Autofac;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;


namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        private static DataTemplate CreateIntegerFieldTemplate()
        {
            // The factory lambda runs for each templated item, so every field gets its own editor,
            // wrapper and converter instances.
            return new DataTemplate(() =>
            {
                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // Once the editor is placed inside the wrapper, it resolves its bindings against
                // the same field view model as the wrapper.
                fieldEditor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        nameof(BindingContext),
                        source: new RelativeBindingSource(
                            RelativeBindingSourceMode.FindAncestor,
                            typeof(AutoFillFieldEditorWrapperContentView))));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueAutoFillIntegerFieldViewModel.Value));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueAutoFillIntegerFieldViewModel.FieldLabel));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueAutoFillIntegerFieldViewModel.IsMandatory));
                // This is a fixed value, not a binding, so the editor stays read-only whatever the
                // view model holds.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                // The converters are markup extensions, so they are resolved in code by calling
                // ProvideValue with no service provider.
                var switchValueCommandConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null);
                var checkFieldEditabilityCommandConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, nameof(IssueAutoFillIntegerFieldViewModel.Behavior));
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                    new Binding(nameof(IssueAutoFillIntegerFieldViewModel.Behavior), converter: switchValueCommandConverter));
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding(nameof(IssueAutoFillIntegerFieldViewModel.Behavior), converter: checkFieldEditabilityCommandConverter));
                // Disabling the wrapper also disables the editor nested inside it.
                wrapper.SetBinding(VisualElement.IsEnabledProperty, nameof(IssueAutoFillIntegerFieldViewModel.IsEditable));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

                return new BaseContentView<IssueAutoFillIntegerFieldViewModel>
                {
                    Content = wrapper
                };
            });
        }
    }
}
