/*
 * Builds the item template that shows one auto-fill date field as a read-only text editor inside
 * an auto-fill wrapper. The wrapper takes its state from the field view model's Behavior and
 * IsEditable, and two converters turn Behavior into the wrapper's switch-value and
 * check-editability commands. The inner editor reuses the wrapper's binding context and shows
 * Value as text. Each call to the template's factory creates fresh converters and views.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        private static DataTemplate CreateDateFieldDataTemplate() => new DataTemplate(() =>
        {
            // ProvideValue is called below with a null service provider to get each converter.
            IMarkupExtension<IValueConverter> switchValueCommandConverter = new AutoFillBehaviorSwitchValueCommandConverter();
            IMarkupExtension<IValueConverter> checkFieldEditabilityCommandConverter = new AutoFillBehaviorCheckFieldEditabilityCommandConverter();

            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // The editor binds to the binding context of its nearest
            // AutoFillFieldEditorWrapperContentView ancestor, so the bindings below resolve
            // against the same field view model as the wrapper.
            fieldEditor.SetBinding(
                BindableObject.BindingContextProperty,
                new Binding(
                    nameof(BindableObject.BindingContext),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueAutoFillDateFieldViewModel.Value));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueAutoFillDateFieldViewModel.FieldLabel));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueAutoFillDateFieldViewModel.IsMandatory));
            // Set once rather than bound, so the date is only ever shown through ReadOnlyText and
            // cannot be typed.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, nameof(BaseIssueAutoFillFieldViewModel.Behavior));
            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding(nameof(BaseIssueAutoFillFieldViewModel.Behavior), converter: switchValueCommandConverter.ProvideValue(null)));
            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding(nameof(BaseIssueAutoFillFieldViewModel.Behavior), converter: checkFieldEditabilityCommandConverter.ProvideValue(null)));
            // The wrapper is disabled whenever the field view model reports IsEditable as false.
            wrapper.SetBinding(IsEnabledProperty, nameof(BaseIssueAutoFillFieldViewModel.IsEditable));
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

            // The typed outer view gets the list item as its binding context, and the wrapper's
            // bindings resolve against that item.
            return new BaseContentView<IssueAutoFillDateFieldViewModel>
            {
                Content = wrapper
            };
        });
    }
}
