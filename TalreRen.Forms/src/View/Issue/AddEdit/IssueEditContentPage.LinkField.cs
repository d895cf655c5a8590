/*
 * Builds the item template for link fields on the issue edit page. Each item becomes a single-line
 * text editor bound to the link field view model, wrapped in a container whose style is looked up
 * first in the page's resources and then in the application's.
 */
using System.Reactive.Linq;

using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;

using ReactiveUI;

using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit {
    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel> {

        /// <summary>
        /// The factory lambda runs once per item, so every item gets its own editor and container,
        /// and the bindings resolve against that item's link field view model.
        /// </summary>
        private DataTemplate CreateLinkFieldTemplate() {
            return new DataTemplate(() => {
                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditLinkFieldViewModel.Value));
                // Fixed to read-only, so the value is shown but never typed into; changes go
                // through the tap command bound below.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetBinding(IsEnabledProperty, nameof(IssueEditLinkFieldViewModel.IsEditable));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueEditLinkFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueEditLinkFieldViewModel.IsMandatory));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(IssueEditLinkFieldViewModel.EditCommand), BindingMode.OneWay);

                // When the key is missing or its resource is not a Style, the `as` cast yields
                // null and the container is left unstyled.
                var container = new BaseContentView<IssueEditLinkFieldViewModel> {
                    Style = FindResource("IssueFieldContainerViewStyle") as Style
                };
                container.SetValue(ContentView.ContentProperty, editor);
                return container;
            });
        }

        /// <summary>
        /// Page resources win over application resources with the same key; returns null when
        /// neither has the key or Application.Current is null.
        /// </summary>
        private object FindResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }
}
