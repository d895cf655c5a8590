/*
 * Builds the announcement page in code. It holds a carousel bound to the view model's
 * announcements and current announcement, an indicator row that follows the carousel's items and
 * position, and a bottom row of next and finish buttons.
 */
using Presentation.ViewModel.Announcement;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CarouselViewControl = global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl;

namespace TalreRen.Forms.View.Announcement
{
    public partial class AnnouncementListContentPage : BaseContentPage<AnnouncementListViewModel>
    {
        /// <summary>
        /// The next and finish buttons share one cell, so each button's visibility behavior decides
        /// which one is shown. The indicator uses the carousel as its binding source.
        /// </summary>
        private void InitializeComponent()
        {
            CarouselView = new global::TalreRen.Forms.Controls.CarouselView();
            Indicatorview = new IndicatorView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("CarouselView", CarouselView);
            nameScope.RegisterName("Indicatorview", Indicatorview);

            Resources = new ResourceDictionary
            {
                { "HeaderImageScale", 0.6 },
                { "HeaderImageFontIconImageSourceSize", 200d },
            };
            SetDynamicResource(VisualElement.BackgroundColorProperty, "MDPrimaryColor");
            SetValue(SafeAreaInsetEffect.InsetsProperty, SafeAreaInsets.Left | SafeAreaInsets.Right | SafeAreaInsets.Bottom);

            var navigationPageToolbar = new NavigationPageToolbar();
            navigationPageToolbar.SetBinding(NavigationPageToolbar.TitleProperty, Translate("AnnouncementListPageTitle"));
            NavigationPage.SetTitleView(this, navigationPageToolbar);

            var contentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = 70 },
                },
            };
            contentGrid.RowSpacing = (double)GetStaticResource("SmallSpacing");

            Grid.SetRow(CarouselView, 0);
            CarouselView.SetBinding(CarouselViewControl.ItemsSourceProperty, "Announcements");
            CarouselView.SetBinding(CarouselViewControl.SelectedItemProperty, "CurrentAnnouncement", BindingMode.TwoWay);
            CarouselView.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            CarouselView.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            CarouselView.SetValue(CarouselViewControl.ShowIndicatorsProperty, false);
            CarouselView.SetValue(CarouselViewControl.InfiniteScrollingProperty, false);

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new AnnouncementItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, CarouselView, contentGrid, this },
                root = this,
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            CarouselView.SetValue(CarouselViewControl.ItemTemplateProperty, itemTemplate);
            contentGrid.Children.Add(CarouselView);

            Grid.SetRow(Indicatorview, 1);
            Indicatorview.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Center);
            Indicatorview.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            Indicatorview.IndicatorColor = Color.Gray;
            Indicatorview.SelectedIndicatorColor = (Color)GetStaticResource("MDOnPrimaryColor");
            Indicatorview.SetBinding(IndicatorView.ItemsSourceProperty, new Binding("ItemsSource", source: CarouselView));
            Indicatorview.SetBinding(IndicatorView.PositionProperty, new Binding("Position", source: CarouselView));
            contentGrid.Children.Add(Indicatorview);

            var buttonGrid = new Grid();
            Grid.SetRow(buttonGrid, 2);

            var nextButton = new Button();
            nextButton.Style = (Style)GetStaticResource("LargeOptionButtonStyle");
            nextButton.BackgroundColor = (Color)GetStaticResource("PrimaryOptionButtonBackgroundColor");
            nextButton.SetBinding(Button.TextProperty, Translate("AnnouncementListNextButtonTitle"));
            nextButton.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Center);
            nextButton.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.Center);
            nextButton.SetBinding(Button.CommandProperty, "ReviewNextAnnouncementCommand");
            var nextButtonVisibility = new CommandExecutabilityToVisibilityBehavior();
            nextButtonVisibility.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "ReviewNextAnnouncementCommand");
            nextButton.Behaviors.Add(nextButtonVisibility);
            buttonGrid.Children.Add(nextButton);

            var finishButton = new Button();
            finishButton.Style = (Style)GetStaticResource("LargeOptionButtonStyle");
            finishButton.BackgroundColor = (Color)GetStaticResource("SecondaryOptionButtonBackgroundColor");
            finishButton.SetBinding(Button.TextProperty, Translate("AnnouncementListFinishReviewingButtonTitle"));
            finishButton.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Center);
            finishButton.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.Center);
            finishButton.SetBinding(Button.CommandProperty, "FinishReviewingAnnouncementCommand");
            var finishButtonVisibility = new CommandExecutabilityToVisibilityBehavior();
            finishButtonVisibility.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "FinishReviewingAnnouncementCommand");
            finishButton.Behaviors.Add(finishButtonVisibility);
            buttonGrid.Children.Add(finishButton);

            contentGrid.Children.Add(buttonGrid);
            Content = contentGrid;
        }

        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Falls back to the application-wide dictionary when the page's own Resources lack the
            // key; an absent key there throws rather than returning null.
            return global::Xamarin.Forms.Application.Current.Resources.Get(key);
        }

        private static BindingBase Translate(string key)
        {
            // Provides the binding outside XAML, so no service provider is passed.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
