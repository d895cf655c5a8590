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
        /// Resource key looked up first in this view's resources, then in the application's, so
        /// both field templates share the field style.
        /// </summary>
        private const string FieldContentViewStyleKey = "FieldContentView";

        /// <summary>
        /// The binding has no source of its own, so it resolves against the BindingContext of the
        /// element it is applied to.
        /// </summary>
        private static BindingBase CreateDecimalFieldIsMandatoryBinding ()
        {
            return new Binding (nameof (BaseFormViewerInlineFieldViewModel.IsMandatory));
        }

        private static BindingBase CreateDecimalFieldIsFocusedBinding ()
        {
            // The decimal type argument only serves nameof; the path is the same for any field
            // type.
            return new Binding (nameof (FormViewerInlineFocusableFieldViewModel<decimal>.IsFocused));
        }

        private object LoadDrawingFieldTemplate ()
        {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView ();
            var fieldView = new BaseContentView<FormViewerInlineDrawingFieldViewModel> ();

            fieldView.Style = GetFieldContentViewStyle ();

            // The drawing reference is shown only through the read-only text, never as editable
            // input.
            fieldEditor.SetBinding (BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof (FormViewerInlineDrawingFieldViewModel.Drawing));
            fieldEditor.SetValue (BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            // Disabling as well as marking read-only keeps the editor from taking focus or input.
            fieldEditor.SetValue (VisualElement.IsEnabledProperty, false);
            fieldEditor.SetBinding (BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof (BaseFormViewerInlineFieldViewModel.FieldLabel));

            fieldView.Content = fieldEditor;
            return fieldView;
        }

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

        private Style GetFieldContentViewStyle ()
        {
            // Local resources win over application resources. A value under the key that is not a
            // Style yields null here, and the application resources are not consulted.
            if (Resources != null && Resources.TryGetValue (FieldContentViewStyleKey, out var style))
                return style as Style;

            var applicationResources = Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue (FieldContentViewStyleKey, out style))
                return style as Style;

            // A null Style leaves the field view with its default look rather than throwing.
            return null;
        }
    }
}
