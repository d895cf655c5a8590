/*
 * Builds the data template that displays a linked-checkboxes field in the auto-fill inline editor,
 * and resolves its style by key. Each template instance nests a checkbox editor inside an
 * auto-fill editor wrapper inside a field content view. Bindings without a source resolve against
 * the inherited binding context. FindStyleResource checks this view's resources before the
 * application's.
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
    /// <summary>
    /// Provides an UI for the inline editor for an auto-fill subform field.
    /// </summary>
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        /// <summary>
        /// Creates the template that shows a linked-checkboxes field inside the auto-fill editor wrapper.
        /// </summary>
        private DataTemplate CreateLinkedCheckboxesFieldTemplate()
        {
            // The factory runs once per realised item, so each field gets a fresh view tree and
            // fresh converter instances.
            return new DataTemplate(() =>
            {
                // A missing style key yields a null Style, leaving the view with no explicit
                // style.
                var fieldView = new BaseContentView<FormAutoFillLinkedCheckboxesFieldViewModel>
                {
                    Style = FindStyleResource("FieldContentView")
                };

                var editorWrapper = new AutoFillFieldEditorWrapperContentView();
                // The same Behavior path also feeds the two converter bindings below, which turn
                // it into the wrapper's switch and editability commands.
                editorWrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));
                editorWrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorSwitchValueCommandConverter()));
                editorWrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                // IsEditable is bound on both the wrapper and the inner editor, so either one's
                // enabled state follows the view model.
                editorWrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

                var checkboxesEditor = new LinkedCheckboxesEditorContentView();
                // The editor's context is the BindingContext of the nearest
                // AutoFillFieldEditorWrapperContentView ancestor. It resolves only while the
                // editor sits under such a wrapper, so the bindings that follow depend on it.
                checkboxesEditor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        "BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                checkboxesEditor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
                checkboxesEditor.SetBinding(LinkedCheckboxesEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                checkboxesEditor.SetBinding(LinkedCheckboxesEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // The field's Value is the collection the editor builds its checkboxes from.
                checkboxesEditor.SetBinding(LinkedCheckboxesEditorContentView.ItemsSourceProperty, new Binding("Value"));
                // Every generated checkbox editor gets its own item template instance, built from
                // CreateLinkedCheckboxItemTemplate, rather than one bound from the view model.
                checkboxesEditor.SetValue(LinkedCheckboxesEditorContentView.ItemDataTemplateProperty, CreateLinkedCheckboxItemTemplate());

                // Handing the editor to the wrapper here is what places it under the wrapper for
                // the ancestor binding above.
                editorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, checkboxesEditor);
                fieldView.SetValue(ContentView.ContentProperty, editorWrapper);
                return fieldView;
            });
        }

        /// <summary>
        /// Looks up a style by key in this view's resources and then in the application's resources.
        /// </summary>
        private Style FindStyleResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var localValue))
            {
                // A matching key whose value is not a Style returns null without falling back to
                // application resources.
                return localValue as Style;
            }

            // Application.Current can be null, in which case the lookup ends with null.
            var applicationResources = Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue(key, out var applicationValue))
            {
                return applicationValue as Style;
            }

            return null;
        }
    }
}
