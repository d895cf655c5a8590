using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private const string FieldContentViewStyleKey = "FieldContentView";

        private DataTemplate teamListFieldTemplate;

        /// <summary>
        /// Built on first read and cached, so every field rendered with this template shares one
        /// DataTemplate instance. Each use of the template still calls CreateTeamListFieldView and
        /// gets a new view.
        /// </summary>
        public DataTemplate TeamListFieldTemplate => teamListFieldTemplate ??= new DataTemplate(CreateTeamListFieldView);

        private object CreateTeamListFieldView()
        {
            var editor = new SingleLineTextBasedFieldEditorContentView();
            editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineTeamListFieldViewModel.Team));
            // The text is set only from the Team binding and is never typed in. A change goes
            // through the tap command instead.
            editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            // When IsEditable is false the view is disabled, so tapping it does not open the
            // picker.
            editor.SetBinding(VisualElement.IsEnabledProperty, nameof(BaseFormViewerInlineFieldViewModel.IsEditable));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseFormViewerInlineFieldViewModel.FieldLabel));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(BaseFormViewerInlineFieldViewModel.IsMandatory));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(FormViewerInlineTeamListFieldViewModel.ChangeTeamCommand));

            var view = new BaseContentView<FormViewerInlineTeamListFieldViewModel>
            {
                Style = FindStyle(FieldContentViewStyleKey),
                Content = editor
            };
            return view;
        }

        /// <summary>
        /// The view's own resources win over the application's. If the key is missing from both, or
        /// holds something that is not a Style, this returns null and the view keeps its default
        /// style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            var applicationResources = Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
