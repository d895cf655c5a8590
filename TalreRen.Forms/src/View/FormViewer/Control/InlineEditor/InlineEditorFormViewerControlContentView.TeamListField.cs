/*
 * Builds the view for an inline team-list field: a read-only single-line editor whose text, label,
 * mandatory mark, enabled state and tap action all come by binding from the field's view model,
 * wrapped in a styled content view.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private DataTemplate teamListFieldTemplate;

        /// <summary>
        /// The template is created on first access and cached, but each use of it calls
        /// CreateTeamListFieldView and gets a fresh view.
        /// </summary>
        public DataTemplate TeamListFieldTemplate => teamListFieldTemplate ??= new DataTemplate(CreateTeamListFieldView);

        private object CreateTeamListFieldView()
        {
            var editor = new SingleLineTextBasedFieldEditorContentView();
            // Binding paths resolve against the item the template is applied to.
            editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineTeamListFieldViewModel.Team));
            // The team is shown as read-only text; changing it happens through the tap command,
            // not typing.
            editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            editor.SetBinding(VisualElement.IsEnabledProperty, nameof(BaseFormViewerInlineFieldViewModel.IsEditable));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseFormViewerInlineFieldViewModel.FieldLabel));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(BaseFormViewerInlineFieldViewModel.IsMandatory));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(FormViewerInlineTeamListFieldViewModel.ChangeTeamCommand));

            // The wrapper supplies the shared field style.
            var view = new BaseContentView<FormViewerInlineTeamListFieldViewModel>
            {
                Style = FindStyle(FieldContentViewStyleKey),
                Content = editor
            };
            return view;
        }
    }
}
