/*
 * Builds the view trees for two read-only inline form fields, a process id and a date, as a part
 * of the inline editor control view. Each method creates a disabled single-line text editor, binds
 * its displayed text and label by property name to the matching field view model, and wraps it in
 * a styled typed content view.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Xamarin.Forms;

// ReSharper disable once CheckNamespace
namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>,
        IFormViewerControlView
    {
        #region Method

        #region Template

        private object LoadProcessIdFieldTemplate()
        {
            // Setting both IsReadOnly and IsEnabled to false keeps the value visible while
            // blocking focus and input.
            var editor = new Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView
                         {
                                 IsReadOnly = true,
                                 IsEnabled = false
                         };
            // Binding paths are plain property names, so they resolve against whatever
            // BindingContext the editor inherits at runtime; a context of another type leaves the
            // text empty.
            editor.SetBinding(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
                              nameof(FormViewerInlineProcessIdFieldViewModel.ProcessId));
            editor.SetBinding(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.FieldLabelProperty,
                              nameof(FormViewerInlineProcessIdFieldViewModel.FieldLabel));

            // The shared "FieldContentView" style is fetched from the application resources at
            // each call and cast to Style.
            return new BaseContentView<FormViewerInlineProcessIdFieldViewModel>
                   {
                           Style = (Style)Application.Current.Resources.Get("FieldContentView"),
                           Content = editor
                   };
        }

        private object LoadReadOnlyDateFieldTemplate()
        {
            var editor = new Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView
                         {
                                 IsReadOnly = true,
                                 IsEnabled = false
                         };
            editor.SetBinding(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
                              nameof(FormViewerInlineReadOnlyDateFieldViewModel.Date));
            editor.SetBinding(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.FieldLabelProperty,
                              nameof(FormViewerInlineReadOnlyDateFieldViewModel.FieldLabel));
            // Unlike the process id template, the date field also binds IsMandatory, so its
            // required marker follows the view model.
            editor.SetBinding(Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.IsMandatoryProperty,
                              nameof(FormViewerInlineReadOnlyDateFieldViewModel.IsMandatory));

            return new BaseContentView<FormViewerInlineReadOnlyDateFieldViewModel>
                   {
                           Style = (Style)Application.Current.Resources.Get("FieldContentView"),
                           Content = editor
                   };
        }

        #endregion

        #endregion
    }
}
