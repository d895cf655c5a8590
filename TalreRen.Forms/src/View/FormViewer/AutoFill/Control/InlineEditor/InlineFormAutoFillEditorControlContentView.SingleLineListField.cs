/*
 * Builds in code the view for a list field during inline auto-fill editing: a read-only
 * single-line text editor placed inside an auto-fill wrapper, which sits in a view typed for the
 * list field's view model. Bindings without an explicit source resolve against the binding
 * context, so every path names a member of FormAutoFillListFieldViewModel.
 */
using Xamarin.Forms.Xaml;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using System.Linq.Expressions;
using Xamarin.Forms;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        object LoadDataTemplate()
        {
            // The text cannot be typed here; what is shown comes from ReadOnlyTextProperty, bound
            // to Value below.
            var fieldContentView = new SingleLineTextBasedFieldEditorContentView()
            {
                IsReadOnly = true
            };
            // The field takes its binding context from the nearest
            // AutoFillFieldEditorWrapperContentView ancestor, so Value, FieldLabel and IsMandatory
            // resolve against the same object as the wrapper's own bindings.
            fieldContentView.SetBinding(BindableObject.BindingContextProperty, new Binding(
                nameof(BindingContext),
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding(
                nameof(FormAutoFillListFieldViewModel.Value)));
            fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding(
                nameof(FormAutoFillListFieldViewModel.FieldLabel)));
            fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding(
                nameof(FormAutoFillListFieldViewModel.IsMandatory)));

            var wrapperContentView = new AutoFillFieldEditorWrapperContentView()
            {
                FieldContentView = fieldContentView
            };
            // Behavior feeds three targets: the attached behavior property directly, and two
            // commands derived from it through converters.
            wrapperContentView.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty,
                new Binding(nameof(FormAutoFillListFieldViewModel.Behavior)));
            wrapperContentView.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding(nameof(FormAutoFillListFieldViewModel.Behavior),
                converter: new AutoFillBehaviorSwitchValueCommandConverter()));
            wrapperContentView.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding(nameof(FormAutoFillListFieldViewModel.Behavior),
                converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
            // The wrapper's enabled state follows IsEditable on the same view model.
            wrapperContentView.SetBinding(IsEnabledProperty, new Binding(
                nameof(FormAutoFillListFieldViewModel.IsEditable)));

            // Returned as object; its binding context, assigned from outside, must be a list field
            // view model for the paths above to resolve.
            return new BaseContentView<FormAutoFillListFieldViewModel>()
            {
                Content = wrapperContentView
            };
        }
    }
}
