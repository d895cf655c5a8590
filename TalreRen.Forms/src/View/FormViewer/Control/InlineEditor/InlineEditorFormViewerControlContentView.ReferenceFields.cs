/*
 * Builds the views for drawing and external reference fields in the inline editor, plus two
 * binding factories for decimal fields. Each template method creates a fresh single-line text
 * editor. It shows one view-model property as read-only text and sits inside a typed
 * BaseContentView that takes the shared field style.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView :
        BaseContentView<InlineEditorFormViewerControlViewModel>,
        IFormViewerControlView
    {
        /// <summary>
        /// Each call returns a new Binding whose path resolves against whatever BindingContext the
        /// target element receives.
        /// </summary>
        private static BindingBase CreateDecimalFieldIsMandatoryBinding ()
        {
            return new Binding (nameof (BaseFormViewerInlineFieldViewModel.IsMandatory));
        }

        private static BindingBase CreateDecimalFieldIsFocusedBinding ()
        {
            // nameof yields only "IsFocused", so the decimal type argument has no effect on the
            // path.
            return new Binding (nameof (FormViewerInlineFocusableFieldViewModel<decimal>.IsFocused));
        }

        /// <summary>
        /// Every call builds new view instances, so no two rendered fields share controls.
        /// </summary>
        private object LoadDrawingFieldTemplate ()
        {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView ();
            var fieldView = new BaseContentView<FormViewerInlineDrawingFieldViewModel> ();

            fieldView.Style = GetFieldContentViewStyle ();

            // Paths are relative, so they resolve against the field view-model once it becomes the
            // BindingContext of fieldView and flows down to its content.
            fieldEditor.SetBinding (BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof (FormViewerInlineDrawingFieldViewModel.Drawing));
            // Marking it read-only and also disabled keeps the drawing text unchangeable and stops
            // the editor from taking input.
            fieldEditor.SetValue (BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            fieldEditor.SetValue (VisualElement.IsEnabledProperty, false);
            fieldEditor.SetBinding (BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof (BaseFormViewerInlineFieldViewModel.FieldLabel));

            // The bindings above are already set, so assigning Content last still lets them pick
            // up the inherited context.
            fieldView.Content = fieldEditor;
            return fieldView;
        }

        /// <summary>
        /// Mirrors the drawing template, but reads the ExternalReference property instead of
        /// Drawing.
        /// </summary>
        private object LoadExternalReferenceFieldTemplate ()
        {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView ();
            var fieldView = new BaseContentView<FormViewerInlineExternalReferenceFieldViewModel> ();

            fieldView.Style = GetFieldContentViewStyle ();

            fieldEditor.SetBinding (BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof (FormViewerInlineExternalReferenceFieldViewModel.ExternalReference));
            fieldEditor.SetValue (BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            fieldEditor.SetValue (VisualElement.IsEnabledProperty, false);
            fieldEditor.SetBinding (BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof (BaseFormViewerInlineFieldViewModel.FieldLabel));

            fieldView.Content = fieldEditor;
            return fieldView;
        }
    }
}
