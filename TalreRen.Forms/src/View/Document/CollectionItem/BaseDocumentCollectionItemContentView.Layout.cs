/*
 * Builds a document list item in code as a card holding a five-row, three-column grid. The first
 * column shows either a format icon or a thumbnail, chosen by whether DocumentThumbnailAsyncLoader
 * is empty. The middle column shows name, subtitle, optional path, download progress and message.
 * The right column stacks the download, latest-version and cancel buttons in one cell. Row heights
 * differ between iOS and Android through OnPlatform values.
 */
namespace TalreRen.Forms.View.Document.CollectionItem
{
    using System.Collections.Generic;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using ReactiveUI;
    using SkiaSharp;
    using TalreRen.Forms.Converters;
    using TalreRen.Toolkit.XF.Behaviors;
    using TalreRen.Toolkit.XF.Controls;
    using TalreRen.Toolkit.XF.Converters;
    using TalreRen.Toolkit.XF.Resources.FontIcon;
    using Xamarin.CommunityToolkit.Converters;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class BaseDocumentCollectionItemContentView : ContentView
    {
        /// <summary>
        /// This field is set in InitializeComponent and attached to the card's frame.
        /// </summary>
        private TapGestureRecognizer TapGestureRecognizer;

        private static T GetApplicationResource<T>(string key)
        {
            var value = Application.Current.Resources.Get(key);
            // OnPlatform<T> converts implicitly to the value for the running platform, so
            // resources declared per platform and plain resources both work. Any other type makes
            // the cast throw.
            return value is OnPlatform<T> onPlatform ? onPlatform : (T)value;
        }

        /// <summary>
        /// Platforms other than iOS and Android get default(T).
        /// </summary>
        private static OnPlatform<T> CreateOnPlatform<T>(T iosValue, T androidValue)
        {
            var onPlatform = new OnPlatform<T>();
            // The platform names are matched against the running platform when the value is read.
            onPlatform.Platforms.Add(new On { Platform = new List<string> { Device.iOS }, Value = iosValue });
            onPlatform.Platforms.Add(new On { Platform = new List<string> { Device.Android }, Value = androidValue });
            return onPlatform;
        }

        /// <summary>
        /// Builds a button whose command, visibility and icon all come from the same binding path,
        /// so adding another action only needs a path and an icon name.
        /// </summary>
        private static ImageButton CreateCommandButton(string commandPath, string iconName, Color? iconColor)
        {
            var button = new ImageButton
            {
                VerticalOptions = LayoutOptions.Center,
                Style = GetApplicationResource<Style>("FontIconImageButtonStyle"),
            };
            // The button is hidden when the bound command is null.
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding(commandPath, converter: new IsNotNullOrEmptyConverter()));
            // The command path is also used for visibility, so a null or non-executable command
            // hides the button.
            button.SetBinding(ImageButton.CommandProperty, new Binding(commandPath));

            // The button is also hidden while the command cannot execute. All three buttons share
            // one grid cell, so these rules decide which one is seen.
            var visibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            visibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding(commandPath));
            button.Behaviors.Add(visibilityBehavior);

            var iconSource = new FontImageSource();
            iconSource.SetValue(Apply.StyleProperty, GetApplicationResource<Style>("BigImageButtonFontImageSourceStyle"));
            // With null, the icon keeps the colour set by the style.
            if (iconColor.HasValue)
            {
                iconSource.Color = iconColor.Value;
            }

            // The markup extension is evaluated in code, so no service provider is passed.
            iconSource.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = iconName }).ProvideValue(null));
            button.Source = iconSource;

            return button;
        }

        /// <summary>
        /// DownloadProgress feeds two converters. A null value gives a progress of "0" and a hidden
        /// bar. Otherwise the value is divided by 100, so 45 becomes 0.45. The bar is shown only
        /// for 0 to 100 inclusive: 100 still shows, while 101 or −1 hide it. The card frame uses
        /// the view itself as its binding context.
        /// </summary>
        private void InitializeComponent()
        {
            var progressConverter = new HandleNullValueConverter
            {
                NullConverterValue = "0",
                InnerConverter = new NumberDividerConverter { Divider = 100d },
            };
            var progressBarVisibilityConverter = new HandleNullValueConverter
            {
                NullConverterValue = "False",
                InnerConverter = new NumberInRangeConverter
                {
                    Min = 0m,
                    MinOperator = ComaprisonMode.Inclusive,
                    Max = 100m,
                    MaxOperator = ComaprisonMode.Inclusive,
                },
            };
            var nameRowHeight = CreateOnPlatform(new GridLength(24), new GridLength(22));
            var subtitleRowHeight = CreateOnPlatform(new GridLength(19), new GridLength(20));
            var smallRowHeight = CreateOnPlatform(19d, 20d);

            var resources = new ResourceDictionary();
            resources.Add("ProgressConverter", progressConverter);
            resources.Add("ProgressBarVisibilityConverter", progressBarVisibilityConverter);
            resources.Add("NameRowHeight", nameRowHeight);
            resources.Add("SubtitleRowHeight", subtitleRowHeight);
            resources.Add("SmallRowHeight", smallRowHeight);
            this.Resources = resources;
            CompressedLayout.SetIsHeadless(this, true);

            var grid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = GetApplicationResource<double>("MediumSpacing"),
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GetApplicationResource<GridLength>("FontIconImageButtonWidth") });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = nameRowHeight });
            grid.RowDefinitions.Add(new RowDefinition { Height = subtitleRowHeight });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var formatIcon = new Xamarin.Forms.Image();
            Grid.SetColumn(formatIcon, 0);
            Grid.SetRow(formatIcon, 0);
            Grid.SetRowSpan(formatIcon, 5);
            formatIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("DocumentThumbnailAsyncLoader", converter: new IsNullOrEmptyConverter()));
            var formatIconSource = new FontImageSource();
            formatIconSource.SetValue(Apply.StyleProperty, GetApplicationResource<Style>("BigImageButtonFontImageSourceStyle"));
            formatIconSource.SetBinding(FontImageSource.ColorProperty, new Binding("DocumentFormat", converter: new FileFormatTypeToFontColorConverter()));
            formatIconSource.SetBinding(Apply.FontIconProperty, new Binding("DocumentFormat", converter: new FileFormatTypeToFontIconConverter()));
            formatIcon.Source = formatIconSource;
            grid.Children.Add(formatIcon);

            var thumbnail = new ThumbnailImage();
            Grid.SetColumn(thumbnail, 0);
            Grid.SetRow(thumbnail, 0);
            Grid.SetRowSpan(thumbnail, 5);
            thumbnail.Margin = new Thickness(0d);
            thumbnail.SetBinding(VisualElement.IsVisibleProperty, new Binding("DocumentThumbnailAsyncLoader", converter: new IsNotNullOrEmptyConverter()));
            thumbnail.SetBinding(ThumbnailImage.ImageSourceProperty, new Binding("DocumentThumbnailAsyncLoader", converter: new StreamProviderToImageSourceConverter()));
            thumbnail.ImageFrameStyle = GetApplicationResource<Style>("ThumbnailImageMaterialFrameStyle");
            grid.Children.Add(thumbnail);

            var nameLabel = new Label();
            Grid.SetColumn(nameLabel, 1);
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("DocumentName"));
            grid.Children.Add(nameLabel);

            var subtitleLabel = new Label();
            Grid.SetColumn(subtitleLabel, 1);
            Grid.SetRow(subtitleLabel, 1);
            subtitleLabel.Style = GetApplicationResource<Style>("CaptionLabelStyle");
            subtitleLabel.SetBinding(Label.TextProperty, new Binding("DocumentSubtitle"));
            grid.Children.Add(subtitleLabel);

            var pathLabel = new Label();
            Grid.SetColumn(pathLabel, 1);
            Grid.SetRow(pathLabel, 2);
            pathLabel.Style = GetApplicationResource<Style>("CaptionLabelStyle");
            pathLabel.MaxLines = 1;
            pathLabel.SetBinding(Label.TextProperty, new Binding("DocumentPath"));
            pathLabel.HeightRequest = smallRowHeight;
            pathLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowDocumentPath"));
            grid.Children.Add(pathLabel);

            var progressBar = new HorizontalGradientProgressBar();
            Grid.SetColumn(progressBar, 1);
            Grid.SetRow(progressBar, 3);
            progressBar.SetBinding(BaseGradientProgressBar.PercentageProperty, new Binding("DownloadProgress", converter: progressConverter));
            progressBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("DownloadProgress", converter: progressBarVisibilityConverter));
            grid.Children.Add(progressBar);

            var downloadMessageLabel = new Label();
            Grid.SetColumn(downloadMessageLabel, 1);
            Grid.SetRow(downloadMessageLabel, 4);
            downloadMessageLabel.Style = GetApplicationResource<Style>("CaptionLabelStyle");
            downloadMessageLabel.MaxLines = 1;
            downloadMessageLabel.SetBinding(Label.TextProperty, new Binding("DownloadMessage"));
            downloadMessageLabel.HeightRequest = smallRowHeight;
            downloadMessageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DownloadMessage", converter: new IsNotNullOrEmptyConverter()));
            grid.Children.Add(downloadMessageLabel);

            var buttonGrid = new Grid();
            Grid.SetColumn(buttonGrid, 2);
            Grid.SetRow(buttonGrid, 0);
            Grid.SetRowSpan(buttonGrid, 5);
            buttonGrid.HorizontalOptions = LayoutOptions.End;
            buttonGrid.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(CreateCommandButton("DownloadCommand", "Download", null));
            buttonGrid.Children.Add(CreateCommandButton("DownloadLatestVersionCommand", "Download", Color.Red));
            buttonGrid.Children.Add(CreateCommandButton("CancelDownloadCommand", "Cancel", null));
            grid.Children.Add(buttonGrid);

            this.TapGestureRecognizer = new TapGestureRecognizer();
            var frame = new MaterialFrame
            {
                BindingContext = this,
                Style = GetApplicationResource<Style>("CollectionItemCardViewMaterialFrameStyle"),
            };
            frame.GestureRecognizers.Add(this.TapGestureRecognizer);
            frame.Content = grid;

            this.Content = frame;
        }
    }
}
