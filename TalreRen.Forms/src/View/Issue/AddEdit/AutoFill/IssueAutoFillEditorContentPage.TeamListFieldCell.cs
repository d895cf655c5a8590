/*
 * Builds the list cell for one team field: its label, a star when the field is mandatory, and a
 * text entry for its value.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill {
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<
        IssueAutoFillEditorViewModel> {
        /// <summary>
        /// Xamarin calls this factory for each cell it creates, and the string paths bind to that
        /// cell's list item.
        /// </summary>
        public DataTemplate TeamListFieldCellTemplate { get; } = new DataTemplate(() => {
            var label = new Label();
            label.SetBinding(Label.TextProperty, "FieldLabel");

            var mandatoryMarker = new Label { Text = "*" };
            // IsVisibleProperty is the inherited VisualElement property, so it applies to this
            // label.
            mandatoryMarker.SetBinding(IsVisibleProperty, "IsMandatory");

            var header = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Children = { label, mandatoryMarker }
            };

            var valueEntry = new Entry();
            // Two-way mode writes typed text back to the item's Value.
            valueEntry.SetBinding(Entry.TextProperty, "Value", BindingMode.TwoWay);
            valueEntry.SetBinding(IsEnabledProperty, "IsEditable");

            return new ViewCell {
                View = new StackLayout {
                    Children = { header, valueEntry }
                }
            };
        });
    }
}
