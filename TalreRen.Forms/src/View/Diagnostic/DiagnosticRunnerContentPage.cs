/*
 * Builds the diagnostic runner page in code: a toolbar with back and run-all buttons bound by name
 * to the view model's commands, above a collection view listing its scenarios.
 */
namespace TalreRen.Forms.View.Diagnostic;

using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Toolkit.XF.Resources.i18n;
using Presentation.ViewModel.Diagnostic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

/// <summary>
/// The diagnostic content page.
/// </summary>
public partial class DiagnosticRunnerContentPage : BaseContentPage<DiagnosticRunnerViewModel>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DiagnosticRunnerContentPage"/> class.
    /// </summary>
    public DiagnosticRunnerContentPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Reuses the page's existing name scope if it has one, and assigns StyleId only when none is
    /// set.
    /// </summary>
    private void InitializeComponent()
    {
        var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
        Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("This_DiagnosticRunnerViewModelContentPage", this);
        if (this.StyleId == null)
        {
            this.StyleId = "This_DiagnosticRunnerViewModelContentPage";
        }

        this.SetBinding(BackButtonCommandProperty, new Binding(nameof(DiagnosticRunnerViewModel.BackCommand)));
        this.SetDynamicResource(BackgroundColorProperty, "ListViewBackgroundColor");
        this.SetValue(SafeAreaInsetEffect.InsetsProperty, SafeAreaInsets.Left | SafeAreaInsets.Right | SafeAreaInsets.Bottom);

        var navigationPageToolbar = new NavigationPageToolbar();
        navigationPageToolbar.SetBinding(
            NavigationPageToolbar.TitleProperty,
            ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "DiagnosticRunnerPageTitle" }).ProvideValue(null));

        // Standard 'Go Back' image button
        var backButton = new ImageButton { Style = (Xamarin.Forms.Style)Application.Current.Resources.Get("NavigationPageToolbarBackButtonImageButtonStyle") };
        backButton.SetBinding(ImageButton.CommandProperty, new Binding(nameof(DiagnosticRunnerViewModel.BackCommand)));
        navigationPageToolbar.LeftToolbarViews.Add(backButton);

        // Add RunAll Command
        var runAllButton = new ImageButton { Style = (Xamarin.Forms.Style)Application.Current.Resources.Get("NavigationPageToolbarImageButtonStyle") };
        runAllButton.SetBinding(ImageButton.CommandProperty, new Binding(nameof(DiagnosticRunnerViewModel.RunAllCommand)));
        var runAllImageSource = new FontImageSource();
        runAllImageSource.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "RunDiagnostic" }).ProvideValue(null));
        runAllImageSource.SetValue(Apply.StyleProperty, Application.Current.Resources.Get("NavigationBarFontImageSourceStyle"));
        runAllButton.Source = runAllImageSource;
        var activityIndicatorBehavior = new ReplaceWithActivityIndicatorBehavior();
        activityIndicatorBehavior.SetBinding(ReplaceWithActivityIndicatorBehavior.ShowActivityIndicatorProperty, new Binding("RunAllCommand.IsExecuting"));
        runAllButton.Behaviors.Add(activityIndicatorBehavior);
        navigationPageToolbar.RightToolbarViews.Add(runAllButton);

        this.SetValue(NavigationPage.TitleViewProperty, navigationPageToolbar);

        var scenarios = new CollectionView();
        scenarios.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(DiagnosticRunnerViewModel.Scenarios)));
        scenarios.ItemTemplate = new DataTemplate(CreateScenarioItemView);

        this.Content = scenarios;
    }
}
