/*
 * Builds the data template that shows a decimal auto-fill field. An auto-fill wrapper view binds
 * to the field's Behavior and turns it, through converters, into switch-value and
 * editability-check commands. The wrapper's enabled state follows IsEditable. Inside it sits a
 * read-only single-line editor that shows the field's Value, label and mandatory flag.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor;

public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
{
    private static DataTemplate CreateDecimalFieldTemplate()
    {
        // The factory lambda runs once per realized item, so each field gets its own view tree.
        return new DataTemplate(() =>
        {
            var view = new BaseContentView<FormAutoFillDecimalFieldViewModel>();

            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));

            // Each converter is a markup extension, so it is turned into an IValueConverter in
            // code by calling ProvideValue with no service provider.
            var switchValueConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null);
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding("Behavior", converter: switchValueConverter));

            var checkFieldEditabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: checkFieldEditabilityConverter));

            wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

            var editor = new SingleLineTextBasedFieldEditorContentView();
            // The editor takes its BindingContext from the wrapper ancestor. This resolves only
            // after the editor is placed in the wrapper below, and then the Value, FieldLabel and
            // IsMandatory paths read from the same context as the wrapper.
            editor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
            // Value reaches the editor only through ReadOnlyText, which matches this fixed
            // read-only flag.
            editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, editor);
            view.SetValue(ContentView.ContentProperty, wrapper);

            return view;
        });
    }
}
