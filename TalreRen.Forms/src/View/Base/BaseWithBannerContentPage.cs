/*
 * Builds a content page whose body is a vertical stack: a container of banner views at index 0 and
 * the page's own content at index 1. Content set in XAML goes to PageContent, which replaces
 * whatever sits at index 1. Banners come from a single message plus an optional message collection
 * and are rebuilt from scratch whenever either property changes. They are also rebuilt when the
 * collection raises change events. The handler moves from the old collection to the new one
 * through the paired changing and changed overrides.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Presentation.ViewModel.Common;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.Converters;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Base
{
    [ContentProperty(nameof(PageContent))]
    public class BaseWithBannerContentPage<TViewModel> : BaseContentPage<TViewModel> where TViewModel : class
    {
        public static readonly BindableProperty PageContentProperty =
            BindableProperty.Create(nameof(PageContent), typeof(Xamarin.Forms.View), typeof(BaseWithBannerContentPage<>), null, BindingMode.OneWay);

        public static readonly BindableProperty BannerInformativeMessageProperty =
            BindableProperty.Create(nameof(BannerInformativeMessage), typeof(InformativeMessage), typeof(BaseWithBannerContentPage<>), null, BindingMode.OneWay);

        public static readonly BindableProperty BannerInformativeMessagesProperty =
            BindableProperty.Create(nameof(BannerInformativeMessages), typeof(IEnumerable<InformativeMessage>), typeof(BaseWithBannerContentPage<>), null, BindingMode.OneWay);

        /// <summary>
        /// Created in the constructor, so it is set before any property change reaches
        /// UpdateInformativeMessages.
        /// </summary>
        private StackLayout? _bannerViewContainer;

        public BaseWithBannerContentPage()
        {
            InitContent();
        }

        public Xamarin.Forms.View PageContent
        {
            get { return (Xamarin.Forms.View)GetValue(PageContentProperty); }
            set { SetValue(PageContentProperty, value); }
        }

        public InformativeMessage BannerInformativeMessage
        {
            get { return (InformativeMessage)GetValue(BannerInformativeMessageProperty); }
            set { SetValue(BannerInformativeMessageProperty, value); }
        }

        public IEnumerable<InformativeMessage> BannerInformativeMessages
        {
            get { return (IEnumerable<InformativeMessage>)GetValue(BannerInformativeMessagesProperty); }
            set { SetValue(BannerInformativeMessagesProperty, value); }
        }

        protected override void OnPropertyChanging([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanging(propertyName);
            // Runs before the value is replaced, so the handler is removed from the outgoing
            // collection while it is still readable; with the subscription in OnPropertyChanged,
            // at most one collection is listened to at a time.
            if (propertyName == BannerInformativeMessagesProperty.PropertyName)
            {
                if (BannerInformativeMessages is INotifyCollectionChanged bannerMessages)
                {
                    bannerMessages.CollectionChanged -= OnBannerInformativeMessagesCollectionChanged;
                }
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == PageContentProperty.PropertyName)
            {
                InsertPageContent();
            }
            else if (propertyName == BannerInformativeMessageProperty.PropertyName ||
                     propertyName == BannerInformativeMessagesProperty.PropertyName)
            {
                UpdateInformativeMessages();
            }

            // Only collections that raise change events are watched; a plain enumerable is read
            // only when the property itself is set.
            if (propertyName == BannerInformativeMessagesProperty.PropertyName)
            {
                if (BannerInformativeMessages is INotifyCollectionChanged bannerMessages)
                {
                    bannerMessages.CollectionChanged += OnBannerInformativeMessagesCollectionChanged;
                }
            }
        }

        private void InitContent()
        {
            // Spacing is 0 so no gap appears between the banner stack and the page content.
            var contentStackPanel = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };

            _bannerViewContainer = new StackLayout() { Orientation = StackOrientation.Vertical };
            contentStackPanel.Children.Add(_bannerViewContainer);

            Content = contentStackPanel;
        }

        private void InsertPageContent()
        {
            // If a subclass or caller has replaced Content with something other than the stack,
            // page content is silently not shown.
            if (Content is not StackLayout contentStackPanel)
            {
                return;
            }

            // Index 1 is the only slot page content uses, so removing it drops the previous
            // PageContent before the new one is inserted.
            if (contentStackPanel.Children.Count > 1)
            {
                contentStackPanel.Children.RemoveAt(1);
            }

            if (PageContent != null)
            {
                PageContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                PageContent.VerticalOptions = LayoutOptions.FillAndExpand;
                contentStackPanel.Children.Insert(1, PageContent);
            }
        }

        private void OnBannerInformativeMessagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            UpdateInformativeMessages();
        }

        /// <summary>
        /// Rebuilds every banner on each change rather than applying the collection delta, so the
        /// event arguments are ignored.
        /// </summary>
        private void UpdateInformativeMessages()
        {
            _bannerViewContainer!.Children.Clear();
            // The single message is prepended, then nulls are dropped. Example:
            // BannerInformativeMessage A and messages [B, null, C] give banners A, B, C. With both
            // properties null, the container is left empty.
            foreach (var bannerContentView in (BannerInformativeMessages ?? Enumerable.Empty<InformativeMessage>()).Prepend(
                         BannerInformativeMessage)
                     .Where(m => m != null).ToArray().Select(CreateBannerContentView))
            {
                _bannerViewContainer.Children.Add(bannerContentView);
            }
        }

        private BannerContentView CreateBannerContentView(InformativeMessage informativeMessage)
        {
            var view = new BannerContentView();
            // Each banner gets its own behavior and converter instances. The action button style
            // is looked up by resource key on every call, so Application.Current must be set when
            // banners are built.
            var behavior = new InformativeMessageToBannerBehavior
            {
                LevelToBackgroundColorConverter = new InformativeMessageLevelToBackgroundColorConverter(),
                LevelToForegroundColorConverter = new InformativeMessageLevelToForegroundColorConverter(),
                ActionButtonStyle = Application.Current.FromResources<Style>("BannerActionButtonStyle"),
                InformativeMessage = informativeMessage
            };
            view.Behaviors.Add(behavior);

            return view;
        }
    }
}
