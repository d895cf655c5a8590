/*
 * Builds the data template for an auto filled time field: a read-only single line editor placed
 * inside a wrapper, inside a content view typed for FormAutoFillTimeFieldViewModel. The wrapper
 * binds the field's Behavior and IsEditable, and the editor takes its data from the wrapper's
 * binding context.
 */
namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor;

using System.Runtime.CompilerServices;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

/// <summary>
/// Form auto fill editor xaml code behind.
/// </summary>
public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
{
    /// <summary>
    /// Creates the template showing an auto filled time field as a read-only single line editor.
    /// </summary>
    private static DataTemplate CreateTimeFieldTemplate()
    {
        // The lambda runs once for each item the template creates, so every item gets its own
        // editor, wrapper and converters.
        return new DataTemplate(() =>
        {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // Binding to the nearest wrapper ancestor's BindingContext makes Value, FieldLabel and
            // IsMandatory resolve against the same object as the wrapper's bindings.
            fieldEditor.SetBinding(
                BindableObject.BindingContextProperty,
                new Binding(
                    "BindingContext",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
            // IsReadOnly is fixed rather than bound, so the editor shows Value as text that cannot
            // be edited.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            var wrapper = new AutoFillFieldEditorWrapperContentView();
            // Behavior feeds three wrapper properties: the raw value here, and the switch and
            // editability commands through converters.
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, "Behavior");
            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding("Behavior", converter: new AutoFillBehaviorSwitchValueCommandConverter()));
            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
            wrapper.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
            // The editor goes to the wrapper through FieldContentViewProperty, not through
            // Content.
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

            return new BaseContentView<FormAutoFillTimeFieldViewModel>
            {
                Content = wrapper,
            };
        });
    }
}
