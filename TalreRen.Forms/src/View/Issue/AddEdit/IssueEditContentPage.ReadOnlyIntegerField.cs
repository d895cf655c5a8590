/*
 * Builds a data template for read-only integer issue fields. Each created view is a styled
 * container holding a single-line text editor that is bound to the field view model, then forced
 * read-only and disabled. The container style is looked up by key in the page's resources first,
 * then in the application's.
 */
using System.Reactive.Disposables;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;
using ReactiveUI.Validation.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI.Validation.Extensions;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.CommunityToolkit.Extensions;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Toolkit.XF.Controls.Field;

namespace TalreRen.Forms.View.Issue.AddEdit {
    public partial class IssueEditContentPage : BaseContentPage<Presentation.ViewModel.Issue.IssueEditViewModel> {

        /// <summary>
        /// Shared by both lookups in FindFieldContainerStyle.
        /// </summary>
        private const string FieldContainerStyleKey = "IssueFieldContainerViewStyle";

        private DataTemplate CreateReadOnlyIntegerFieldTemplate() {
            // The factory runs once per realized item, so every field gets its own container and
            // editor.
            return new DataTemplate(() => {
                var fieldContainer = new BaseContentView<IssueEditReadOnlyIntegerFieldViewModel> {
                    Style = FindFieldContainerStyle()
                };

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // Paths are plain strings resolved against the binding context the editor inherits
                // from its container.
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditReadOnlyIntegerFieldViewModel.Value));
                // Setting read-only and disabled together keeps the value from being edited or
                // focused.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseIssueEditFieldViewModel.FieldLabel));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(BaseIssueEditFieldViewModel.IsMandatory));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ValidationHelperProperty, nameof(IssueEditReadOnlyIntegerFieldViewModel.ValueRule));

                fieldContainer.SetValue(ContentView.ContentProperty, fieldEditor);
                return fieldContainer;
            });
        }

        private Style FindFieldContainerStyle() {
            if (Resources != null && Resources.TryGetValue(FieldContainerStyleKey, out var pageStyle)) {
                // Page resources win; a non-Style value under the key yields null rather than
                // falling through to the application.
                return pageStyle as Style;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(FieldContainerStyleKey, out var appStyle)) {
                return appStyle as Style;
            }
            // A null style leaves the container unstyled.
            return null;
        }
    }
}
