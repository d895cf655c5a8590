/*
 * Builds the view for a created-by-team auto-fill field: a content view typed to that field's view
 * model, holding a wrapper that hosts a single-line text editor. The wrapper gets an
 * editability-check command by converting the bound "Behavior" value. The editor takes the
 * wrapper's binding context to show "Value", "FieldLabel" and "IsMandatory". Wrapper and editor
 * are both set read-only, so the field only displays its value.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor {
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel> {
        object LoadCreatedByTeamFieldTemplate() {
            BaseContentView<global::Presentation.ViewModel.FormViewer.AutoFill.Field.FormAutoFillCreatedByTeamFieldViewModel> cvc =
                new BaseContentView<global::Presentation.ViewModel.FormViewer.AutoFill.Field.FormAutoFillCreatedByTeamFieldViewModel>();
            // Gives the new view its own name scope, so names inside it resolve within this view.
            NameScope.SetNameScope(cvc, new NameScope());

            Controls.Field.AutoFillFieldEditorWrapperContentView wrapper = new Controls.Field.AutoFillFieldEditorWrapperContentView();
            wrapper.SetValue(Controls.Field.AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
            // The converter is obtained through its markup-extension interface with a null service
            // provider.
            wrapper.SetBinding(Controls.Field.AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding("Behavior", BindingMode.Default,
                    ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null)));
            wrapper.SetValue(Controls.Field.AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

            Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView editor = new Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView();
            // Finds the nearest ancestor of the wrapper type, so this binding only resolves once
            // the editor sits inside the wrapper, which happens when it is assigned as the
            // wrapper's field content below.
            editor.SetBinding(BindableObject.BindingContextProperty,
                new Binding("BindingContext", BindingMode.Default, null, null,
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor,
                        typeof(Controls.Field.AutoFillFieldEditorWrapperContentView))));
            editor.SetBinding(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
            editor.SetBinding(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
            editor.SetBinding(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
            editor.SetValue(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            // Disabling the editor blocks input on top of the read-only flag.
            editor.IsEnabled = false;

            wrapper.SetValue(Controls.Field.AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, editor);
            cvc.Content = wrapper;
            return cvc;
        }
    }
}
