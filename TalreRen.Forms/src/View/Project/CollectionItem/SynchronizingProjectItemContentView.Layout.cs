/*
 * Builds a project card shown during synchronization: a header with the project name and a cancel
 * button, then a vertical step progress bar whose gradient colours follow each step's StepStatus.
 * An error frame with retry and abort buttons appears only when SynchronizationError is set. Each
 * button hides itself through a behaviour bound to its command's executability.
 */
using System.Collections.Generic;
using TalreRen.Forms.Converters;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.CollectionItem
{
    public partial class SynchronizingProjectItemContentView : ContentView
    {
        /// <summary>
        /// Resources must be filled before any FindStaticResource call, since the style and step
        /// bar look up local keys like VerticalGradientProgressBarStyle there.
        /// </summary>
        private void InitializeComponent()
        {
            double	     StepProgressBarHeight    = 250;
            double	     StepProgressBarViewHeight    = 100;
            double	     StepMarkerSize    = 28;
            double	     InProgressStepContentFramePadding             = 10;

            Color LightGreen            = new Color(76d / 255d, 175d / 255d, 80d / 255d);
            Color DarkGreen             = new Color(46d / 255d, 125d / 255d, 50d / 255d);
            Color LightRed              = new Color(244d / 255d, 67d / 255d, 54d / 255d);
            Color DarkRed               = new Color(198d / 255d, 40d / 255d, 40d / 255d);

            This_SynchronizingProjectItemContentView = this;
            
            Resources = new ResourceDictionary
            {
	            { "StepProgressBarHeight", StepProgressBarHeight },
	            { "StepProgressBarViewHeight", StepProgressBarViewHeight },
	            { "StepMarkerSize", StepMarkerSize },
	            { "InProgressStepContentFramePadding", InProgressStepContentFramePadding },
	            { "LightGreen", LightGreen },
	            { "DarkGreen", DarkGreen },
	            { "LightRed", LightRed },
	            { "DarkRed", DarkRed }
            };

            var verticalGradientProgressBarStyle = new Style(typeof(VerticalGradientProgressBar))
            {
	            BasedOn = (Style)FindStaticResource("VerticalStepProgressBarVerticalGradientProgressBarStyle"),
	            Triggers =
	            {
		            new DataTrigger(typeof(VerticalGradientProgressBar))
		            {
			            Binding = new Binding("StepStatus"),
			            Value = StepStatus.InProgress,
			            Setters =
			            {
				            new Setter { Property = BaseGradientProgressBar.GradientStartColorProperty, Value = new DynamicResource("MDSecondaryDarkColor") },
				            new Setter { Property = BaseGradientProgressBar.GradientEndColorProperty, Value = new DynamicResource("MDSecondaryLightColor") }
			            }
		            },
		            new DataTrigger(typeof(VerticalGradientProgressBar))
		            {
			            Binding = new Binding("StepStatus"),
			            Value = StepStatus.Succeeded,
			            Setters =
			            {
				            new Setter { Property = BaseGradientProgressBar.GradientStartColorProperty, Value = DarkGreen },
				            new Setter { Property = BaseGradientProgressBar.GradientEndColorProperty, Value = LightGreen }
			            }
		            },
		            new DataTrigger(typeof(VerticalGradientProgressBar))
		            {
			            Binding = new Binding("StepStatus"),
			            Value = StepStatus.Failed,
			            Setters =
			            {
				            new Setter { Property = BaseGradientProgressBar.GradientStartColorProperty, Value = DarkRed },
				            new Setter { Property = BaseGradientProgressBar.GradientEndColorProperty, Value = LightRed }
			            }
		            }
	            },
	            Setters =
	            {
		            new Setter { Property = VisualElement.WidthRequestProperty, Value = 4d }
	            }
            };
            Resources.Add("VerticalGradientProgressBarStyle", verticalGradientProgressBarStyle);

            var stepsConverter = new ProjectSynchronizationStepViewModelsToProgressBarStepsConverter
            {
	            MarkerControlTemplate = new ControlTemplate(new StepMarkerTemplate { parentValues = new object[] { this } }.LoadDataTemplate),
	            ContentControlTemplate = new ControlTemplate(CreateSynchronizationStepTemplate().CreateContent)
            };
            Resources.Add("ProjectSynchronizationStateToProgressBarStepConverter", stepsConverter);

            CompressedLayout.SetIsHeadless(this, true);

            var cardFrame = new MaterialFrame
            {
	            Style = (Style)FindStaticResource("CollectionItemCardViewMaterialFrameStyle")
            };
            var cardLayout = new StackLayout { Spacing = 0 };

            var headerGrid = new Grid
            {
	            ColumnDefinitions =
	            {
		            new ColumnDefinition { Width = GridLength.Star },
		            new ColumnDefinition { Width = GridLength.Auto }
	            }
            };
            headerGrid.SetBinding(VisualElement.HeightRequestProperty, new Binding("ProjectItemHeight", source: this));

            var projectNameLabel = new Label
            {
	            LineBreakMode = LineBreakMode.TailTruncation,
	            VerticalOptions = LayoutOptions.Center,
	            MaxLines = 2
            };
            Grid.SetColumn(projectNameLabel, 0);
            Grid.SetRow(projectNameLabel, 0);
            projectNameLabel.SetBinding(Label.TextProperty, "ProjectDisplayName");
            headerGrid.Children.Add(projectNameLabel);

            var cancelButton = new ImageButton
            {
	            HorizontalOptions = LayoutOptions.End,
	            VerticalOptions = LayoutOptions.Center,
	            Style = (Style)FindStaticResource("FontIconImageButtonStyle")
            };
            Grid.SetColumn(cancelButton, 1);
            Grid.SetRow(cancelButton, 0);
            cancelButton.SetBinding(ImageButton.CommandProperty, "CancelSynchronizationProjectCommand");
            var cancelVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            cancelVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "CancelSynchronizationProjectCommand");
            cancelButton.Behaviors.Add(cancelVisibilityBehavior);
            var cancelIcon = new FontImageSource();
            cancelIcon.SetValue(Apply.StyleProperty, FindStaticResource("BigImageButtonFontImageSourceStyle"));
            cancelIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Cancel" }).ProvideValue(null));
            cancelButton.Source = cancelIcon;
            headerGrid.Children.Add(cancelButton);
            cardLayout.Children.Add(headerGrid);

            var synchronizationFrame = new MaterialFrame
            {
	            Style = (Style)FindStaticResource("OutlinedMaterialFrameStyle"),
	            Padding = (Thickness)FindStaticResource("SmallPaddingAll")
            };
            var synchronizationLayout = new StackLayout
            {
	            Spacing = (double)FindStaticResource("MediumSpacing")
            };

            var stepProgressBar = new VerticalStepProgressBar
            {
	            HeightRequest = (double)FindStaticResource("StepProgressBarHeight"),
	            StepViewHeightRequest = (double)FindStaticResource("StepProgressBarViewHeight"),
	            VerticalGradientProgressBarStyle = (Style)FindStaticResource("VerticalGradientProgressBarStyle")
            };
            stepProgressBar.SetBinding(BaseStepProgressBar.ItemsSourceProperty, new Binding(
	            "ProjectSynchronizationViewModel.Steps",
	            converter: (IValueConverter)FindStaticResource("ProjectSynchronizationStateToProgressBarStepConverter")));
            var focusBehavior = new StepProgressBarFocusOnInProgressStepBehavior();
            focusBehavior.SetValue(StepProgressBarFocusOnInProgressStepBehavior.ScrollToPositionProperty, ScrollToPosition.Center);
            stepProgressBar.Behaviors.Add(focusBehavior);
            synchronizationLayout.Children.Add(stepProgressBar);

            var errorFrame = new MaterialFrame
            {
	            Style = (Style)FindStaticResource("OutlinedMaterialFrameStyle")
            };
            errorFrame.SetDynamicResource(Frame.BorderColorProperty, "MDErrorColor");
            errorFrame.Padding = (Thickness)FindStaticResource("SmallPaddingAll");
            errorFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding(
	            "ProjectSynchronizationViewModel.SynchronizationError",
	            converter: new IsNotNullOrEmptyConverter()));

            var errorGrid = new Grid
            {
	            ColumnDefinitions =
	            {
		            new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
		            new ColumnDefinition { Width = GridLength.Star }
	            },
	            RowDefinitions =
	            {
		            new RowDefinition { Height = GridLength.Auto },
		            new RowDefinition { Height = GridLength.Auto },
		            new RowDefinition { Height = GridLength.Auto },
		            new RowDefinition { Height = GridLength.Auto }
	            }
            };

            var errorIcon = new FontImageSource();
            errorIcon.SetDynamicResource(FontImageSource.ColorProperty, "MDErrorColor");
            errorIcon.SetBinding(Apply.FontIconProperty, new Binding(
	            "ProjectSynchronizationViewModel.SynchronizationError.Icon",
	            converter: new IFontBasedIconToFontIconConverter()));
            var errorImage = new Xamarin.Forms.Image
            {
	            VerticalOptions = LayoutOptions.Start,
	            Source = errorIcon
            };
            Grid.SetColumn(errorImage, 0);
            Grid.SetRow(errorImage, 0);
            Grid.SetRowSpan(errorImage, 3);
            errorGrid.Children.Add(errorImage);

            var errorTitleLabel = new Label
            {
	            Style = (Style)FindStaticResource("BodyLabelStyle"),
	            FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(errorTitleLabel, 1);
            Grid.SetRow(errorTitleLabel, 0);
            errorTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(
	            "ProjectSynchronizationViewModel.SynchronizationError.Title",
	            converter: new IsNotNullOrEmptyConverter()));
            errorTitleLabel.SetBinding(Label.TextProperty, "ProjectSynchronizationViewModel.SynchronizationError.Title");
            errorGrid.Children.Add(errorTitleLabel);

            var errorDescriptionLabel = new Label
            {
	            Style = (Style)FindStaticResource("BodyLabelStyle")
            };
            Grid.SetColumn(errorDescriptionLabel, 1);
            Grid.SetRow(errorDescriptionLabel, 1);
            errorDescriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(
	            "ProjectSynchronizationViewModel.SynchronizationError.Description",
	            converter: new IsNotNullOrEmptyConverter()));
            errorDescriptionLabel.SetBinding(Label.TextProperty, "ProjectSynchronizationViewModel.SynchronizationError.Description");
            errorGrid.Children.Add(errorDescriptionLabel);

            var errorReportIdLabel = new Label
            {
	            Style = (Style)FindStaticResource("CaptionLabelStyle"),
	            FontAttributes = FontAttributes.Italic,
	            HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(errorReportIdLabel, 0);
            Grid.SetColumnSpan(errorReportIdLabel, 2);
            Grid.SetRow(errorReportIdLabel, 2);
            errorReportIdLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(
	            "ProjectSynchronizationViewModel.SynchronizationError.ErrorReportId",
	            converter: new IsNotNullOrEmptyConverter()));
            errorReportIdLabel.SetBinding(Label.TextProperty, "ProjectSynchronizationViewModel.SynchronizationError.ErrorReportId");
            errorGrid.Children.Add(errorReportIdLabel);

            var errorActionsLayout = new StackLayout
            {
	            HorizontalOptions = LayoutOptions.End,
	            Spacing = (double)FindStaticResource("MediumSpacing"),
	            Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(errorActionsLayout, 0);
            Grid.SetColumnSpan(errorActionsLayout, 2);
            Grid.SetRow(errorActionsLayout, 3);

            var synchronizeButton = new ImageButton
            {
	            Style = (Style)FindStaticResource("SmallSecondaryFloatingActionImageButtonStyle")
            };
            synchronizeButton.SetBinding(ImageButton.CommandProperty, "SynchronizeProjectCommand");
            var synchronizeIcon = new FontImageSource();
            synchronizeIcon.SetValue(Apply.StyleProperty, FindStaticResource("SmallSecondaryFloatingActionButtonFontImageSourceStyle"));
            synchronizeIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Sync" }).ProvideValue(null));
            synchronizeButton.Source = synchronizeIcon;
            var synchronizeVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            synchronizeVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "SynchronizeProjectCommand");
            synchronizeButton.Behaviors.Add(synchronizeVisibilityBehavior);
            errorActionsLayout.Children.Add(synchronizeButton);

            var abortButton = new ImageButton
            {
	            Style = (Style)FindStaticResource("SmallSecondaryFloatingActionImageButtonStyle")
            };
            abortButton.SetBinding(ImageButton.CommandProperty, "AbortSynchronizationCommand");
            var abortIcon = new FontImageSource();
            abortIcon.SetValue(Apply.StyleProperty, FindStaticResource("SmallSecondaryFloatingActionButtonFontImageSourceStyle"));
            abortIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Close" }).ProvideValue(null));
            abortButton.Source = abortIcon;
            var abortVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            abortVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "AbortSynchronizationCommand");
            abortButton.Behaviors.Add(abortVisibilityBehavior);
            errorActionsLayout.Children.Add(abortButton);

            errorGrid.Children.Add(errorActionsLayout);
            errorFrame.Content = errorGrid;
            synchronizationLayout.Children.Add(errorFrame);
            synchronizationFrame.Content = synchronizationLayout;
            cardLayout.Children.Add(synchronizationFrame);
            cardFrame.Content = cardLayout;
            Content = cardFrame;
        }

        /// <summary>
        /// Searches this view's resources first, then the application's, and throws
        /// KeyNotFoundException when neither holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A mistyped key therefore fails while the view is built.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
