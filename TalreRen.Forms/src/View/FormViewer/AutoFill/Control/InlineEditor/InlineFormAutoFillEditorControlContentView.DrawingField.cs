/*
 * Builds the data template for drawing fields in the inline auto-fill editor: a wrapper view
 * holding a single-line text editor that only displays the field's value. The wrapper gets its
 * editability-check command from the field's Behavior through a converter. The inner editor takes
 * its binding context from its nearest wrapper ancestor, so its label, mandatory and value
 * bindings resolve against the wrapper's field view model.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor;

public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
{
    /// <summary>
    /// The factory lambda runs for each templated item, so every field gets its own wrapper and
    /// editor.
    /// </summary>
    private static DataTemplate CreateDrawingFieldEditorTemplate() => new DataTemplate(() =>
    {
        var wrapper = new AutoFillFieldEditorWrapperContentView();

        wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);

        wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding
        {
            Path = nameof(BaseFormAutoFillFieldViewModel.Behavior),
            Converter = new AutoFillBehaviorCheckFieldEditabilityCommandConverter()
        });

        wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

        var fieldEditor = new SingleLineTextBasedFieldEditorContentView();

        // Without this, the later path bindings would not be tied to the wrapper's field view
        // model.
        fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding
        {
            Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView)),
            Path = nameof(BindableObject.BindingContext)
        });

        fieldEditor.SetBinding(
            BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
            new Binding(nameof(BaseFormAutoFillReadOnlyFieldViewModel<string>.Value)));

        fieldEditor.SetBinding(
            BaseTextBasedFieldEditorContentView.FieldLabelProperty,
            new Binding(nameof(BaseFormAutoFillFieldViewModel.FieldLabel)));

        fieldEditor.SetBinding(
            BaseTextBasedFieldEditorContentView.IsMandatoryProperty,
            new Binding(nameof(BaseFormAutoFillFieldViewModel.IsMandatory)));

        // Read-only is set on both wrapper and editor, and the editor is also disabled.
        fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
        fieldEditor.IsEnabled = false;

        wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

        return new BaseContentView<FormAutoFillDrawingFieldViewModel>
        {
            Content = wrapper
        };
    });
}
