/*
 * Builds the item template for a read-only date field on the auto-fill editor page. Each use of
 * the template creates a new view tree: a typed content view holding a read-only wrapper, which in
 * turn holds a read-only single-line text editor that reads its data through the wrapper's binding
 * context.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill; 

public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel> {

    private static DataTemplate CreateReadOnlyDateFieldTemplate() {
        return new DataTemplate(() => {
            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
            // Editability is bound from the item's Behavior through a converter, obtained here by
            // calling its ProvideValue with a null service provider.
            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding(
                    "Behavior",
                    converter: ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null)));
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // The editor takes the wrapper's binding context, so Value, FieldLabel and IsMandatory
            // resolve against the same item the wrapper sees.
            fieldEditor.SetBinding(
                BindableObject.BindingContextProperty,
                new Binding(
                    "BindingContext",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            // Placing the editor inside the wrapper is what lets the FindAncestor binding above
            // find the wrapper.
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

            // The outermost view is typed to the read-only date field view model.
            var view = new BaseContentView<IssueAutoFillReadOnlyDateFieldViewModel>();
            view.SetValue(ContentView.ContentProperty, wrapper);
            return view;
        });
    }
}
