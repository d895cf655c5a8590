/*
 * Builds the data template that shows an auto-fill integer field as read-only text. Each item gets
 * a wrapper view, marked read-only and set to keep the original value, which holds a single-line
 * text editor. The editor takes the wrapper's binding context and shows the item's value, label
 * and mandatory flag.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;

using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        private static DataTemplate CreateReadOnlyIntegerFieldTemplate()
        {
            // The factory runs each time the template is realized, so each item gets its own view,
            // wrapper and editor.
            return new DataTemplate(() =>
            {
                var view = new BaseContentView<FormAutoFillReadOnlyIntegerFieldViewModel>();

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);

                // ProvideValue(null) gets the converter as XAML markup would; it turns the item's
                // Behavior into the wrapper's editability-check command.
                IMarkupExtension<IValueConverter> behaviorConverter = new AutoFillBehaviorCheckFieldEditabilityCommandConverter();
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: behaviorConverter.ProvideValue(null)));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // The editor binds to the BindingContext of its nearest wrapper ancestor, so the
                // paths below resolve against the same item as the wrapper.
                fieldEditor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        "BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                // Value is bound to ReadOnlyText, which fits the read-only flags set on both the
                // wrapper and the editor.
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
                view.Content = wrapper;

                return view;
            });
        }
    }
}
