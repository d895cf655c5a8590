/*
 * Builds a data template that shows an inline time field as a read-only, single-line text editor
 * whose bindings point at a FormViewerInlineTimeFieldViewModel.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        #region Data Templates

        private DataTemplate CreateTimeFieldDataTemplate()
        {
            // The factory lambda runs once for each view the template creates, so every time field
            // gets its own wrapper and editor.
            return new DataTemplate(() =>
            {
                var view = new BaseContentView<FormViewerInlineTimeFieldViewModel>
                {
                    Style = FindStyle("FieldContentView")
                };

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // Bindings are path-only, so they resolve against the inherited binding context,
                // which is expected to be the time field view model.
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineTimeFieldViewModel.Time));
                // Typing is blocked, so the displayed Time can change only through the tap command
                // bound below.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                // When IsEditable is false the editor is disabled.
                fieldEditor.SetBinding(IsEnabledProperty, nameof(FormViewerInlineTimeFieldViewModel.IsEditable));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(FormViewerInlineTimeFieldViewModel.FieldLabel));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(FormViewerInlineTimeFieldViewModel.IsMandatory));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(FormViewerInlineTimeFieldViewModel.ChangeTimeCommand));

                view.Content = fieldEditor;
                return view;
            });
        }

        #endregion
    }
}
