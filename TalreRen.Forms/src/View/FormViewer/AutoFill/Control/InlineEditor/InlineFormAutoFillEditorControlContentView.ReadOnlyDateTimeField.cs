/*
 * Builds the data template for a read-only date-time auto-fill field. The template nests a
 * single-line text editor inside an auto-fill wrapper, which sits inside a base view typed to the
 * read-only date-time view model. The wrapper inherits its binding context from that outer view.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel>
    {
        private static DataTemplate CreateReadOnlyDateTimeFieldTemplate()
        {
            // The factory runs for each templated item, so every item gets its own editor, wrapper
            // and view instances.
            return new DataTemplate(() =>
            {
                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // The editor takes its binding context from the nearest ancestor wrapper, so the
                // Value, FieldLabel and IsMandatory bindings below resolve against the wrapper's
                // context.
                fieldEditor.SetBinding(BindableObject.BindingContextProperty,
                    new Binding("BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // Read-only is set on both the editor and the wrapper.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                // The wrapper's editability-check command is derived from the item's Behavior
                // through the converter.
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

                var view = new BaseContentView<FormAutoFillReadOnlyDateTimeFieldViewModel>();
                view.SetValue(ContentView.ContentProperty, wrapper);
                return view;
            });
        }
    }
}
