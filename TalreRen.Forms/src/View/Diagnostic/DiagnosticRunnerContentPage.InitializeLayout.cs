/*
 * Builds the diagnostic runner page's view in code: a three-row grid with a header holding Back
 * and Run all buttons, a busy indicator and a scenario list. Every binding gives only a property
 * path and no source, so each one resolves against the page's BindingContext.
 */
using Presentation.ViewModel.Diagnostic;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Diagnostic
{
    public partial class DiagnosticRunnerContentPage : BaseContentPage<DiagnosticRunnerViewModel>
    {
        #region Methods
        private void InitializeLayout()
        {
            var backToolbarItem = new ToolbarItem { Text = "Back" };
            // Both the toolbar item and the header button bind to BackCommand, so going back works
            // from either control.
            backToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(DiagnosticRunnerViewModel.BackCommand));
            ToolbarItems.Add(backToolbarItem);

            var backButton = new Button { Text = "Back" };
            backButton.SetBinding(Button.CommandProperty, nameof(DiagnosticRunnerViewModel.BackCommand));

            var runAllButton = new Button { Text = "Run all" };
            runAllButton.SetBinding(Button.CommandProperty, nameof(DiagnosticRunnerViewModel.RunAllCommand));

            var runningIndicator = new ActivityIndicator();
            // This path reaches into the command object. It is a string rather than nameof because
            // it is nested, and it updates only if that object's IsExecuting property raises
            // change notifications.
            runningIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "RunAllCommand.IsExecuting", BindingMode.OneWay);

            var scenarioList = new CollectionView();
            scenarioList.SetBinding(ItemsView.ItemsSourceProperty, nameof(DiagnosticRunnerViewModel.Scenarios), BindingMode.OneWay);

            // Rows 0 and 1 size to their content, and row 2 (Star) takes the remaining height for
            // the scenario list.
            var layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { backButton, runAllButton }
            };

            // The arguments are column then row, so all three views stack in column 0.
            layout.Children.Add(header, 0, 0);
            layout.Children.Add(runningIndicator, 0, 1);
            layout.Children.Add(scenarioList, 0, 2);

            Content = layout;
        }
        #endregion
    }
}
