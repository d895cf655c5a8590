/*
 * Builds the data templates that display read-only text fields on the issue edit page, one
 * single-line and one multi-line. Each template wraps a text editor in a container view typed to
 * IssueEditReadOnlyTextFieldViewModel and binds it the same way. Both share a container style
 * lookup that checks the page's resources before the application's.
 */
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
    {
        #region Templates

        /// <summary>
        /// Key looked up first in the page's resource dictionary, then in the application's.
        /// </summary>
        private const string IssueFieldContainerStyleKey = "IssueFieldContainerViewStyle";

        private DataTemplate CreateReadOnlySingleLineFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var editor = new SingleLineTextBasedFieldEditorContentView();
                // Binding paths resolve against the created view's binding context, so they name
                // members of IssueEditReadOnlyTextFieldViewModel.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditReadOnlyTextFieldViewModel.Text));
                // The editor is both marked read-only and disabled, so it shows the bound value
                // without accepting input.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetValue(VisualElement.IsEnabledProperty, false);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueEditReadOnlyTextFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueEditReadOnlyTextFieldViewModel.IsMandatory));

                // The style is fetched each time the template creates a view, not once when the
                // template is built.
                return new BaseContentView<IssueEditReadOnlyTextFieldViewModel>()
                {
                    Style = this.GetIssueFieldContainerStyle(),
                    Content = editor,
                };
            });
        }

        /// <summary>
        /// Identical to the single-line template apart from the editor type.
        /// </summary>
        private DataTemplate CreateReadOnlyMultiLineFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var editor = new MultiLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditReadOnlyTextFieldViewModel.Text));
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetValue(VisualElement.IsEnabledProperty, false);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueEditReadOnlyTextFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueEditReadOnlyTextFieldViewModel.IsMandatory));

                return new BaseContentView<IssueEditReadOnlyTextFieldViewModel>()
                {
                    Style = this.GetIssueFieldContainerStyle(),
                    Content = editor,
                };
            });
        }

        private Style GetIssueFieldContainerStyle()
        {
            // The page style wins when present; otherwise the application style is used, or null
            // when there is no current application, leaving the container unstyled. A value under
            // the key that is not a Style makes the cast throw.
            return this.Resources != null && this.Resources.TryGetValue(IssueFieldContainerStyleKey, out var style)
                ? (Style)style
                : (Style)Application.Current?.Resources.Get(IssueFieldContainerStyleKey);
        }

        #endregion
    }
}
