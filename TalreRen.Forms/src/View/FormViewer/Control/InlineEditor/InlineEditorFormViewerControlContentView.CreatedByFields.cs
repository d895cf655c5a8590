/*
 * Builds the row templates for the created-by-team and created-by-user fields, which show a stored
 * name in a fixed, labeled single-line editor. The two methods differ only in the view model type
 * of the holder and in the property bound to the text.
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
        private DataTemplate CreateCreatedByTeamFieldTemplate()
        {
            // The factory runs once per templated item, so every item gets its own view and editor
            // instances. The style is looked up again on each run.
            return new DataTemplate(() =>
            {
                // The holder takes the item as its binding context, and the editor's bindings,
                // which name no source, inherit that context from it.
                var fieldView = new BaseContentView<FormViewerInlineCreatedByTeamFieldViewModel>();
                fieldView.Style = FindFieldContentViewStyle();

                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineCreatedByTeamFieldViewModel.CreatedByTeam));
                // Read-only mode and a disabled editor together keep the team name from being
                // edited or focused; the value comes only through ReadOnlyText.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                // IsEnabledProperty is the inherited VisualElement property, set here as a fixed
                // value rather than bound to IsEditable.
                editor.SetValue(IsEnabledProperty, false);
                // nameof yields only "FieldLabel", so the path is looked up by name on whatever
                // object is the context, not through the base type.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseFormViewerInlineFieldViewModel.FieldLabel));

                fieldView.Content = editor;
                return fieldView;
            });
        }

        /// <summary>
        /// Mirrors the team template but binds CreatedByUser instead; neither template sets an
        /// IsMandatory binding.
        /// </summary>
        private DataTemplate CreateCreatedByUserFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var fieldView = new BaseContentView<FormViewerInlineCreatedByUserFieldViewModel>();
                fieldView.Style = FindFieldContentViewStyle();

                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineCreatedByUserFieldViewModel.CreatedByUser));
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetValue(IsEnabledProperty, false);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseFormViewerInlineFieldViewModel.FieldLabel));

                fieldView.Content = editor;
                return fieldView;
            });
        }
    }
}
