/*
 * Builds the announcement page in code: a carousel bound two-way to the current announcement, an
 * indicator, and Next/Done buttons and toolbar items bound to the same commands.
 */
using Presentation.UI.Generic;
using Presentation.UI.Generic.Contract;
using Presentation.ViewModel.Announcement;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Announcement
{
    [XamlFilePath("View/Announcement/AnnouncementListContentPage.xaml")]
    public partial class AnnouncementListContentPage : BaseContentPage<AnnouncementListViewModel>
    {
        private TalreRen.Forms.Controls.CarouselView CarouselView;

        private IndicatorView Indicatorview;

        public AnnouncementListContentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The carousel fills the star row, while the indicator and buttons take only their own
        /// height below it.
        /// </summary>
        private void InitializeComponent()
        {
            Indicatorview = new IndicatorView
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 8)
            };

            this.CarouselView = new TalreRen.Forms.Controls.CarouselView();
            this.CarouselView.SetBinding(ItemsView.ItemsSourceProperty, nameof(AnnouncementListViewModel.Announcements));
            this.CarouselView.SetBinding(Xamarin.Forms.CarouselView.CurrentItemProperty, new Binding(nameof(AnnouncementListViewModel.CurrentAnnouncement), BindingMode.TwoWay));
            this.CarouselView.IndicatorView = Indicatorview;

            var nextButton = new Button { Text = "Next" };
            nextButton.SetBinding(Button.CommandProperty, nameof(AnnouncementListViewModel.ReviewNextAnnouncementCommand));

            var finishButton = new Button { Text = "Done" };
            finishButton.SetBinding(Button.CommandProperty, nameof(AnnouncementListViewModel.FinishReviewingAnnouncementCommand));

            var nextToolbarItem = new ToolbarItem { Text = "Next" };
            nextToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(AnnouncementListViewModel.ReviewNextAnnouncementCommand));
            ToolbarItems.Add(nextToolbarItem);

            var finishToolbarItem = new ToolbarItem { Text = "Done" };
            finishToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(AnnouncementListViewModel.FinishReviewingAnnouncementCommand));
            ToolbarItems.Add(finishToolbarItem);

            var buttons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { nextButton, finishButton }
            };

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            grid.Children.Add(this.CarouselView, 0, 0);
            grid.Children.Add(Indicatorview, 0, 1);
            grid.Children.Add(buttons, 0, 2);

            Content = grid;
        }
    }
}
