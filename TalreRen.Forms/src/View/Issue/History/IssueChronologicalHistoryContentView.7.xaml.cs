/*
 * Builds the item template for a chronological issue history list: each entry is a Grid with a
 * narrow status-colored bar on the left, and on the right a header row (author, date, sync check
 * mark) above a stack of field changes, all bound by path to the item.
 */
using Presentation.View.UI.Helper;
using Presentation.ViewModel.Comment;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.History;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.History;

public partial class IssueChronologicalHistoryContentView :
    Base.BaseContentView<IssueChronologicalHistoryViewModel>
{
    private static DataTemplate CreateFieldChangesItemTemplate()
    {
        // The lambda runs once per displayed item, so every entry gets its own controls.
        return new DataTemplate(() =>
        {
            var statusIndicator = new BoxView { WidthRequest = 4 };
            statusIndicator.SetBinding(BoxView.ColorProperty, "Status.Color");

            var createdByLabel = new Label();
            createdByLabel.SetBinding(Label.TextProperty, "CreatedBy");

            var dateLabel = new Label();
            dateLabel.SetBinding(Label.TextProperty, "Date.Date");
            // The date's tooltip text becomes accessibility help text, not a visible tooltip.
            dateLabel.SetBinding(AutomationProperties.HelpTextProperty, "Date.Tooltip");

            var synchronizedIndicator = new Label { Text = "\u2713" };
            // The check mark shows only while Date.IsSynchronized is true.
            synchronizedIndicator.SetBinding(VisualElement.IsVisibleProperty, "Date.IsSynchronized");

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { createdByLabel, dateLabel, synchronizedIndicator }
            };

            var fieldChangesLayout = new StackLayout();
            // BindableLayout makes this StackLayout add one child per FieldChanges entry.
            fieldChangesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "FieldChanges");

            var content = new StackLayout
            {
                Children = { header, fieldChangesLayout }
            };

            // The Auto column shrinks to the 4-unit bar; Star gives the rest to the content.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            grid.Children.Add(statusIndicator, 0, 0);
            grid.Children.Add(content, 1, 0);

            return grid;
        });
    }
}
