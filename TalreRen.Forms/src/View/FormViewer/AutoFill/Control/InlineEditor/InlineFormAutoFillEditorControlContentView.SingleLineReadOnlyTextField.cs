/*
 * Builds in code the view for a read-only, single-line auto-fill text field: a content view typed
 * to the field's view model holds an auto-fill editor wrapper, which hosts a single-line text
 * editor. The editor's value, label and mandatory flag bind to that view model, and both wrapper
 * and editor are fixed as read-only.
 */
using JetBrains.Annotations;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Grid = Xamarin.Forms.Grid;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        [UsedImplicitly]
        private object LoadDataTemplate(object[] parentValues)
        {
            var templateView = new BaseContentView<FormAutoFillReadOnlyTextFieldViewModel>();

            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);

            // The converter is a markup extension, so ProvideValue is called with no service
            // provider to get the IValueConverter outside XAML.
            IMarkupExtension<IValueConverter> checkFieldEditabilityConverter = new AutoFillBehaviorCheckFieldEditabilityCommandConverter();
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding(nameof(FormAutoFillReadOnlyTextFieldViewModel.Behavior), converter: checkFieldEditabilityConverter.ProvideValue(null)));
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

            var fieldContentView = new SingleLineTextBasedFieldEditorContentView();
            // The editor takes the nearest wrapper ancestor's BindingContext, so the Value,
            // FieldLabel and IsMandatory bindings below resolve against the same view model as the
            // wrapper.
            fieldContentView.SetBinding(BindableObject.BindingContextProperty,
                new Binding(nameof(BindingContext), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding(nameof(FormAutoFillReadOnlyTextFieldViewModel.Value)));
            fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding(nameof(FormAutoFillReadOnlyTextFieldViewModel.FieldLabel)));
            fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding(nameof(FormAutoFillReadOnlyTextFieldViewModel.IsMandatory)));
            fieldContentView.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            // Disabling the editor also blocks user interaction.
            fieldContentView.IsEnabled = false;

            // The relative binding above only resolves once the editor sits inside this wrapper.
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldContentView);
            templateView.Content = wrapper;

            return templateView;
        }
    }
}
