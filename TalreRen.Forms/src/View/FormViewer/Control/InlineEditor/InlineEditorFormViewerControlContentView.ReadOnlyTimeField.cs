/*
 * Builds the data template for a read-only time field in the inline editor: each created view is a
 * single-line text editor whose shown text, label and mandatory flag are bound to the time field
 * view model, wrapped in a content view styled as a field.
 */
using Xamarin.Forms;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class
        InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>,
        IFormViewerControlView
    {
        private DataTemplate CreateReadOnlyTimeFieldTemplate() =>
            new DataTemplate(() =>
            {
                var content = new SingleLineTextBasedFieldEditorContentView();

                // The bindings name no source, so they resolve against the binding context the
                // created view receives.
                content.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
                    nameof(FormViewerInlineReadOnlyTimeFieldViewModel.Time));
                // Marked read-only and also disabled, so the bound time is shown but the field
                // cannot be interacted with.
                content.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                content.IsEnabled = false;
                content.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty,
                    nameof(FormViewerInlineReadOnlyTimeFieldViewModel.FieldLabel));
                content.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty,
                    nameof(FormViewerInlineReadOnlyTimeFieldViewModel.IsMandatory));

                var contentView = new BaseContentView<FormViewerInlineReadOnlyTimeFieldViewModel>
                {
                    Style = FindStyle("FieldContentView"),
                    Content = content
                };

                return contentView;
            });
    }
}
