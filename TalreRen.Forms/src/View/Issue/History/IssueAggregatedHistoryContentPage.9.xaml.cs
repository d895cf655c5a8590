/*
 * Builds a row template for checkbox fields, where each item shows a checkbox bound to its checked
 * state beside a label that turns bold while that state is flagged as a new change.
 */
using Presentation.UI.Generic.Extension;
using Xamarin.Forms;
using Presentation.UI.Generic.Animation.Generic;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Issue.History;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel> {
        private DataTemplate createCheckboxValueFieldTemplate() {
            return new DataTemplate(() => {
                var checkBox = new CheckBox();
                // The path is resolved against each item's binding context, not the page's.
                checkBox.SetBinding(CheckBox.IsCheckedProperty, "IsCheckedState.Value");

                var label = new Label();
                label.SetBinding(Label.TextProperty, nameof(ICheckboxValueFieldViewModel.Label));

                // When IsNewChange turns false again, the trigger restores the label's earlier
                // font attributes.
                var newChangeTrigger = new DataTrigger(typeof(Label)) {
                    Binding = new Binding("IsCheckedState.IsNewChange"),
                    Value = true,
                };
                newChangeTrigger.Setters.Add(new Setter {
                    Property = Label.FontAttributesProperty,
                    Value = FontAttributes.Bold,
                });
                label.Triggers.Add(newChangeTrigger);

                // The checkbox comes first, so it sits left of its label.
                return new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Children = { checkBox, label },
                };
            });
        }
    }
}
