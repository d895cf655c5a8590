/*
 * Builds, in code, the view tree for one auto-filled text field bound to a
 * FormAutoFillTextFieldViewModel. An outer content view holds a wrapper whose auto-fill behavior,
 * commands and enabled state come from the view model. The wrapper in turn hosts a single-line
 * read-only editor showing the field's value, label and mandatory flag. LoadDataTemplate returns a
 * new tree on each call.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor {
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel> {
        private sealed class AutoFillTextFieldDataTemplate {
            internal object LoadDataTemplate() {
                var view = new BaseContentView<FormAutoFillTextFieldViewModel>();
                // A new name scope per instance keeps names registered inside one templated view
                // apart from those of other instances.
                NameScope.SetNameScope(view, new NameScope());

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                // The same Behavior path feeds three bindings: the raw behavior here, then two
                // converters that turn it into the switch-value and editability-check commands.
                wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding("Behavior") {
                    Converter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null)
                });
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior") {
                    Converter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null)
                });
                wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

                var editor = new SingleLineTextBasedFieldEditorContentView();
                // FindAncestor walks up the parent chain to the nearest wrapper, so the editor
                // shares the wrapper's binding context once it sits beneath one.
                editor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // Set as a fixed value, not bound, so this editor stays read-only whatever the
                // view model holds.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, editor);
                view.SetValue(ContentView.ContentProperty, wrapper);
                return view;
            }
        }
    }
}
