/*
 * Builds the data templates that show read-only text fields, on one line or several, inside the
 * inline editor view. Both templates go through one helper that wraps a new editor in a styled
 * content view typed to the read-only field view model, binds its text, label and mandatory flag,
 * and sets it read-only and disabled.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Rg.Plugins.Popup.Services;
using Splat;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    /// <summary>
    /// View for a <see cref="InlineEditorFormViewerControlViewModel" />
    /// </summary>
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        /// <summary>
        /// Template showing a read-only text field on a single line.
        /// </summary>
        private DataTemplate CreateReadOnlyTextFieldDataTemplate()
        {
            // The factory runs each time the template is inflated, so every item gets its own
            // editor instance.
            return new DataTemplate(() => CreateReadOnlyFieldContentView(new SingleLineTextBasedFieldEditorContentView()));
        }

        /// <summary>
        /// Template showing a read-only text field over several lines.
        /// </summary>
        private DataTemplate CreateReadOnlyNotesFieldDataTemplate()
        {
            return new DataTemplate(() => CreateReadOnlyFieldContentView(new MultiLineTextBasedFieldEditorContentView()));
        }

        private Xamarin.Forms.View CreateReadOnlyFieldContentView(Xamarin.Forms.View fieldEditor)
        {
            var fieldContentView = new BaseContentView<FormViewerInlineReadOnlyTextFieldViewModel>();
            fieldContentView.Style = FindStyle(FieldContentViewStyleKey);

            // The binding paths are relative, so they resolve against the binding context the
            // editor inherits from its wrapper.
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding(nameof(FormViewerInlineReadOnlyTextFieldViewModel.Text)));
            // These are set directly, not bound, so every field built here stays read-only and
            // disabled whatever its view model holds.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding(nameof(FormViewerInlineReadOnlyTextFieldViewModel.FieldLabel)));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding(nameof(FormViewerInlineReadOnlyTextFieldViewModel.IsMandatory)));

            fieldContentView.Content = fieldEditor;
            return fieldContentView;
        }
    }
}
