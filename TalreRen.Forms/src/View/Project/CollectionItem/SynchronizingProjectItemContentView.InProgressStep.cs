/*
 * Builds the card shown for a synchronization step that is still in progress. The frame's binding
 * context becomes the Extra object of the view's current context. Its child controls then bind
 * directly to step view model properties: the title, a progress bar driven by Progress and
 * IsProgessIndeterminate, and a caption listing ExtraInfo.
 */
using System;
using Presentation.ViewModel.Project;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.CollectionItem
{
    public partial class SynchronizingProjectItemContentView : ContentView
    {
        private MaterialFrame CreateSynchronizingStepContent()
        {
            var frame = new MaterialFrame();
            // The Self-relative path reads the frame's own inherited BindingContext and takes its
            // Extra, and the children inherit that as their context.
            frame.SetBinding(BindingContextProperty, new Binding("BindingContext.Extra", source: RelativeBindingSource.Self));
            frame.Style = (Style)this.Resources["CardViewMaterialFrameStyle"];
            frame.Padding = (Thickness)this.Resources["InProgressStepContentFramePadding"];
            frame.Margin = new Thickness(0, 0, 2, 0);
            frame.VerticalOptions = LayoutOptions.End;

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, nameof(ProjectSynchronizationStepViewModel.Title));

            var progressBar = new HorizontalGradientProgressBar
            {
                Style = (Style)this.Resources["SlimHorizontalGradientProgressBarStyle"]
            };
            // The converter's Divider of 100 scales the Progress value before it reaches
            // PercentageProperty.
            progressBar.SetBinding(BaseGradientProgressBar.PercentageProperty,
                nameof(ProjectSynchronizationStepViewModel.Progress),
                converter: new NumberDividerConverter
                {
                    Divider = 100,
                });
            progressBar.SetBinding(BaseGradientProgressBar.IsIndeterminateProperty, nameof(ProjectSynchronizationStepViewModel.IsProgessIndeterminate));

            var extraInfoLabel = new Label();
            // The caption is hidden whenever ExtraInfo is null or empty, so an empty list leaves
            // no blank line.
            extraInfoLabel.SetBinding(
                IsVisibleProperty,
                nameof(ProjectSynchronizationStepViewModel.ExtraInfo),
                converter: new ListIsNotNullOrEmptyConverter());
            // Each ExtraInfo entry is joined with the platform newline, so entries show one per
            // line.
            extraInfoLabel.SetBinding(
                Label.TextProperty,
                nameof(ProjectSynchronizationStepViewModel.ExtraInfo),
                converter: new ListToStringConverter
                {
                    Separator = Environment.NewLine
                });
            extraInfoLabel.Style = (Style)this.Resources["CaptionLabelStyle"];
            extraInfoLabel.LineBreakMode = LineBreakMode.WordWrap;
            extraInfoLabel.MaxLines = (int)this.Resources["LabelUnlimitedLineCount"];

            // The order of these children sets their top-to-bottom order in the card.
            frame.Content = new StackLayout
            {
                Children =
                {
                    titleLabel,
                    progressBar,
                    extraInfoLabel
                }
            };

            return frame;
        }
    }
}
