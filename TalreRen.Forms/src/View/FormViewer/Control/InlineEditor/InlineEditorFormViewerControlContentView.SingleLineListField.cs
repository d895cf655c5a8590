/*
 * Builds the template for inline list fields and looks up field styles, checking this view's
 * resources before the application's. Each templated item gets a content view holding a
 * single-line editor whose properties bind by path to the item's binding context, so a tap runs
 * the bound change command instead of allowing typing.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    /// <summary>
    /// Provides a ContentView for viewing the Inline Editor.
    /// </summary>
    public partial class InlineEditorFormViewerControlContentView : TalreRen.Forms.View.Base.BaseContentView<Presentation.ViewModel.FormViewer.Control.InlineEditor.InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        /// <summary>
        /// Builds the template that shows an inline list field as a read-only editor that is tapped to change its value.
        /// </summary>
        private DataTemplate CreateInlineListFieldTemplate()
        {
            // The factory runs each time the template is realized, so every item gets its own view
            // and editor.
            return new DataTemplate(() =>
            {
                var listFieldView = new TalreRen.Forms.View.Base.BaseContentView<FormViewerInlineListFieldViewModel>();
                // If the key is not found, the null style leaves the view unstyled.
                listFieldView.Style = FindFieldStyle("FieldContentView");

                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
                editor.SetBinding(BaseTextBasedFieldEditorContentView.AssistiveTextProperty, "RequiredParentFieldLabel");
                // Read-only is set rather than bound, so no item can be typed into; changes go
                // through the tap command.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
                editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, "ChangeValueCommand");

                listFieldView.Content = editor;
                return listFieldView;
            });
        }

        private Style FindFieldStyle(string key)
        {
            // A value found here that is not a Style returns null without falling back to
            // application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
