/*
 * Builds the issue history view in code rather than XAML: a CollectionView bound to the view
 * model's ChronologicalItems, plus a frame holding two pairs of buttons. One pair is bound to
 * SnapshotOrder and SetSnapshotOrderCommand, the other to SnapshotMode and SetSnapshotModeCommand.
 * Every binding uses only a path, so all of them resolve against the view's BindingContext
 * whenever it is set, not at construction.
 */
using Presentation.ViewModel.Issue.History;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueChronologicalHistoryContentView :
        Base.BaseContentView<IssueChronologicalHistoryViewModel>
    {
        /// <summary>
        /// Kept as a field, unlike the other controls, so the built button frame stays reachable
        /// after the constructor returns.
        /// </summary>
        private MaterialFrame PillActionButtonsContainer;

        public IssueChronologicalHistoryContentView()
        {
            var chronologicalItemsView = new CollectionView();
            // Only ItemsSource is bound here; no item template is set in this constructor.
            chronologicalItemsView.SetBinding(
                ItemsView.ItemsSourceProperty,
                nameof(IssueChronologicalHistoryViewModel.ChronologicalItems));

            // Each button is built by the same helper, so its text, command and command parameter
            // all come from the two paths passed in.
            var actionOppositePillOption1Button = CreatePillOptionButton(
                nameof(IssueChronologicalHistoryViewModel.SnapshotOrder),
                nameof(IssueChronologicalHistoryViewModel.SetSnapshotOrderCommand));

            var actionOppositePillOption2Button = CreatePillOptionButton(
                nameof(IssueChronologicalHistoryViewModel.SnapshotOrder),
                nameof(IssueChronologicalHistoryViewModel.SetSnapshotOrderCommand));

            var actionInclusivePillOption1Button = CreatePillOptionButton(
                nameof(IssueChronologicalHistoryViewModel.SnapshotMode),
                nameof(IssueChronologicalHistoryViewModel.SetSnapshotModeCommand));

            var actionInclusivePillOption2Button = CreatePillOptionButton(
                nameof(IssueChronologicalHistoryViewModel.SnapshotMode),
                nameof(IssueChronologicalHistoryViewModel.SetSnapshotModeCommand));

            PillActionButtonsContainer = new MaterialFrame
            {
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                actionOppositePillOption1Button,
                                actionOppositePillOption2Button
                            }
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                actionInclusivePillOption1Button,
                                actionInclusivePillOption2Button
                            }
                        }
                    }
                }
            };

            // Row 0 takes all remaining height (Star) and row 1 sizes to its content (Auto).
            var layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            layout.Children.Add(chronologicalItemsView, 0, 0);
            // Both children go into cell (0, 0), so the button frame is added after the list and
            // drawn over it in the same cell.
            layout.Children.Add(PillActionButtonsContainer, 0, 0);

            Content = layout;
        }

        /// <summary>
        /// Creates one button bound to the view model through the two given property paths.
        /// </summary>
        private static Button CreatePillOptionButton(string valuePath, string commandPath)
        {
            var button = new Button();
            button.SetBinding(Button.TextProperty, valuePath);
            button.SetBinding(Button.CommandProperty, commandPath);
            // The parameter uses the same path as the text, so a tap passes the property's current
            // value to the command.
            button.SetBinding(Button.CommandParameterProperty, valuePath);
            return button;
        }
    }
}
