/*
 * Builds in code the card for one diagnostic scenario on the diagnostic runner page and binds
 * every element to the card's binding context: Title, Icon, Description, RunInProgress, RunCommand
 * and the Result object with its Severity, IsSuccess, FailureLog and CopyFailureLogCommand. The
 * card's grid has three rows: title with a run control, description with a result icon, and a
 * failure log with a copy button. Styles, spacing and colors are looked up by key through
 * FindResource, which checks the page's resources before the application's. CreateFontImageSource
 * turns an icon name and a style key into a FontImageSource for the buttons and result icons.
 */
using System.Reactive.Linq;

using Presentation.ViewModel.Diagnostic;

using ReactiveUI;

using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Resources.FontIcon;

using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Diagnostic;

[XamlFilePath("View/Diagnostic/DiagnosticRunnerContentPage.xaml")]
public partial class DiagnosticRunnerContentPage : BaseContentPage<DiagnosticRunnerViewModel>
{
    /// <summary>
    /// Returns a new, unshared view tree on each call, so each list item gets its own controls and
    /// bindings.
    /// </summary>
    private ContentView CreateScenarioItemView()
    {
        var root = new ContentView();
        // Marks the outer wrapper as headless so the platform can skip creating a native view for
        // it.
        CompressedLayout.SetIsHeadless(root, true);

        var cardFrame = new MaterialFrame
        {
            Style = (Style)FindResource("CollectionItemCardViewMaterialFrameStyle"),
        };
        // Sets a 2-unit border so the border color chosen below is actually visible.
        cardFrame.SetValue(MaterialFrame.BorderWidthProperty, 2);

        // The first value is the string "1" when Result is set and "0" otherwise. The other two
        // supply the surface color and the severity color as candidates for
        // BindingSelectorConverter.
        var borderColorBinding = new MultiBinding { Converter = new BindingSelectorConverter() };
        borderColorBinding.Bindings.Add(new Binding(
            "Result",
            converter: new MultiConverter
            {
                new IsNotNullOrEmptyConverter(),
                new BoolToObjectConverter { TrueObject = "1", FalseObject = "0" },
            })
        {
            // Gives "0" when the Result binding yields no value, so the selector value is always a
            // string.
            FallbackValue = "0",
        });
        // Binding to "." only gives the converter a trigger, so the fixed surface color resource
        // is returned whatever the context is.
        borderColorBinding.Bindings.Add(new Binding(".", converter: new StaticValueConverter { Value = FindResource("MDSurfaceColor") }));
        borderColorBinding.Bindings.Add(new Binding("Result", converter: new SeverityToColorConverter()));
        cardFrame.SetBinding(Frame.BorderColorProperty, borderColorBinding);

        // Column 0 stretches for text, and column 1 is a fixed 40 units for the run, result and
        // copy controls.
        var grid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
            },
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = new GridLength(40) },
            },
            ColumnSpacing = (double)FindResource("MediumSpacing"),
            RowSpacing = (double)FindResource("MediumSpacing"),
        };

        // Title with icon
        var titleLabel = new LabelWithIcon
        {
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)FindResource("TitleLabelWithIconStyle"),
        };
        titleLabel.SetBinding(LabelWithIcon.TextProperty, "Title");
        titleLabel.SetBinding(LabelWithIcon.IconProperty, new Binding("Icon", converter: new IFontBasedIconToFontIconConverter()));
        grid.Children.Add(titleLabel, 0, 0);

        // Run button, hidden while a run is in progress
        var runButton = new ImageButton
        {
            VerticalOptions = LayoutOptions.Center,
            Style = (Style)FindResource("FontIconImageButtonStyle"),
        };
        // The button and the activity indicator share cell (1,0) with opposite visibility on
        // RunInProgress, so exactly one of them shows at a time.
        runButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("RunInProgress", converter: new InvertedBoolConverter()));
        runButton.SetBinding(ImageButton.CommandProperty, "RunCommand");
        runButton.Source = CreateFontImageSource("RunDiagnostic", "BaseImageButtonFontImageSourceStyle");
        grid.Children.Add(runButton, 1, 0);

        var runIndicator = new ActivityIndicator
        {
            VerticalOptions = LayoutOptions.Center,
        };
        runIndicator.SetBinding(VisualElement.IsVisibleProperty, "RunInProgress");
        grid.Children.Add(runIndicator, 1, 0);

        var descriptionLabel = new Label
        {
            Style = (Style)FindResource("BodyLabelStyle"),
        };
        descriptionLabel.SetBinding(Label.TextProperty, "Description");
        grid.Children.Add(descriptionLabel, 0, 1);

        // Result icon: check mark on success, warning otherwise
        var successIcon = CreateFontImageSource("CheckMark", "BigImageButtonFontImageSourceStyle");
        // Both icon sources are built up front and given severity-based colors, so the result
        // image only has to choose between them.
        successIcon.SetBinding(FontImageSource.ColorProperty, new Binding("Result.Severity", converter: new SeverityToColorConverter()));

        var failureIcon = CreateFontImageSource("Warning", "BigImageButtonFontImageSourceStyle");
        failureIcon.SetBinding(FontImageSource.ColorProperty, new Binding("Result.Severity", converter: new SeverityToColorConverter()));

        var resultImage = new Xamarin.Forms.Image
        {
            VerticalOptions = LayoutOptions.Center,
        };
        // The result image stays hidden until Result holds a value.
        resultImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Result", converter: new IsNotNullOrEmptyConverter()));
        // Shows the check mark when IsSuccess is true and the warning icon when it is false.
        resultImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(
            "Result.IsSuccess",
            converter: new BoolToObjectConverter { TrueObject = successIcon, FalseObject = failureIcon }));
        grid.Children.Add(resultImage, 1, 1);

        // Failure log
        var failureLogLabel = new Label();
        failureLogLabel.SetBinding(Label.TextProperty, "Result.FailureLog");

        var failureLogScrollView = new ScrollView
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            Content = failureLogLabel,
        };

        // The fixed 200-unit height keeps a long log from growing the card, and the ScrollView
        // inside scrolls it instead.
        var failureLogGrid = new Grid
        {
            HeightRequest = 200d,
        };
        failureLogGrid.Children.Add(failureLogScrollView, 0, 0);

        var failureLogFrame = new MaterialFrame
        {
            Content = failureLogGrid,
        };
        // The "False" fallback keeps the log frame hidden while Result is null and the path cannot
        // resolve.
        failureLogFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Result.IsSuccess", converter: new InvertedBoolConverter()) { FallbackValue = "False" });
        failureLogFrame.SetBinding(Frame.BorderColorProperty, new Binding("Result.Severity", converter: new SeverityToColorConverter()));
        grid.Children.Add(failureLogFrame, 0, 2);

        var copyButton = new ImageButton
        {
            Style = (Style)FindResource("SmallSecondaryFloatingActionImageButtonStyle"),
            Margin = new Thickness(0d),
            VerticalOptions = LayoutOptions.Center,
        };
        copyButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Result.IsSuccess", converter: new InvertedBoolConverter()) { FallbackValue = "False" });
        // The command comes from the Result object, so it is unbound until a result exists.
        copyButton.SetBinding(ImageButton.CommandProperty, "Result.CopyFailureLogCommand");
        copyButton.Source = CreateFontImageSource("Copy", "SmallSecondaryFloatingActionButtonFontImageSourceStyle");
        grid.Children.Add(copyButton, 1, 2);

        cardFrame.Content = grid;
        root.Content = cardFrame;
        return root;
    }

    private FontImageSource CreateFontImageSource(string iconName, string styleKey)
    {
        var source = new FontImageSource();
        // Calls the markup extension directly with a null service provider to resolve the
        // registered icon by name.
        source.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = iconName }).ProvideValue(null));
        source.SetValue(Apply.StyleProperty, FindResource(styleKey));
        return source;
    }

    /// <summary>
    /// Looks in the page's own resources first, then in the application's, so a page-level key
    /// overrides an application-wide key of the same name.
    /// </summary>
    private object FindResource(string key)
    {
        // Resources may be null on a page without its own dictionary, so the lookup must check for
        // that before searching it.
        if (Resources != null && Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        return Application.Current.Resources.Get(key);
    }
}
