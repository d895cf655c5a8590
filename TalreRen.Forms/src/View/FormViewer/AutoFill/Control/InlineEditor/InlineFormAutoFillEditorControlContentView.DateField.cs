/*
 * Builds in code the data template that shows one date field in the inline auto-fill editor. A
 * root view typed for the date field view model wraps an auto-fill wrapper, and the wrapper holds
 * a single-line text editor. The wrapper's attached behavior, its switch-value and editability
 * commands and its enabled state all come from the item's "Behavior" and "IsEditable" properties.
 * The editor only displays the value as read-only text.
 */
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        private sealed partial class DateFieldTemplate
        {
            /// <summary>
            /// Each call builds and returns a new view tree, with the root content view as the
            /// template's root.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var rootView = new BaseContentView<FormAutoFillDateFieldViewModel>();

                var wrapperView = new AutoFillFieldEditorWrapperContentView();
                // This binding carries no converter, so the item's Behavior object is attached to
                // the wrapper as it is.
                wrapperView.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));

                // Calls ProvideValue on the markup extension with a null service provider to get
                // the converter instance used below.
                IValueConverter switchValueConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null);
                wrapperView.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding("Behavior", converter: switchValueConverter));

                IValueConverter checkFieldEditabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);
                wrapperView.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: checkFieldEditabilityConverter));

                wrapperView.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

                var editorView = new SingleLineTextBasedFieldEditorContentView();
                // Takes the wrapper's BindingContext through a FindAncestor lookup, so the next
                // three bindings read the same item as the wrapper.
                editorView.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                editorView.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                editorView.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                editorView.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // Fixed rather than bound, so every date field shows its Value as text that cannot
                // be typed into.
                editorView.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                wrapperView.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, editorView);
                rootView.SetValue(ContentView.ContentProperty, wrapperView);
                return rootView;
            }
        }
    }
}
