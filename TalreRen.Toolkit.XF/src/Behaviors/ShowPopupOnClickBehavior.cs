/*
 * Opens a configured popup page when the host view is clicked and, when an anchor view is set,
 * places the popup's content next to that anchor. At attach time the click is wired in one of two
 * ways, chosen by ClickStragety: a command is assigned to the view's Command property through
 * reflection, or a tap gesture recognizer is added. Both routes call OnClick. OnClick measures the
 * anchor on screen, picks a reference page size, turns the anchor's position into content margins
 * for Top or Bottom placement, and pushes the page on the popup stack.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using System;
using System.Linq;
using System.Reactive.Disposables;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class ShowPopupOnClickBehavior : BaseBehavior<View>
    {
        /// <summary>
        /// The page pushed on click; while it is null, clicks do nothing.
        /// </summary>
        public static readonly BindableProperty PopupPageProperty = BindableProperty.Create(nameof(PopupPage), typeof(PopupPage), typeof(ShowPopupOnClickBehavior));

        /// <summary>
        /// Read only inside OnAttachedTo, so changing it after the behavior is attached does not
        /// rewire the click.
        /// </summary>
        public static readonly BindableProperty ClickStragetyProperty = BindableProperty.Create(
            nameof(ClickStragety),
            typeof(ClickStragety),
            typeof(ShowPopupOnClickBehavior),
            ClickStragety.Command);

        public static readonly BindableProperty AnchorViewProperty = BindableProperty.Create(
            nameof(AnchorView),
            typeof(View),
            typeof(ShowPopupOnClickBehavior));

        /// <summary>
        /// Only Top and Bottom change the popup margins; any other value leaves them as they are.
        /// </summary>
        public static readonly BindableProperty RelativeDisplayToAnchorViewProperty = BindableProperty.Create(
            nameof(RelativeDisplayToAnchorView),
            typeof(RelativeDisplay),
            typeof(ShowPopupOnClickBehavior));

        public PopupPage PopupPage
        {
            get => (PopupPage)GetValue(PopupPageProperty);
            set => SetValue(PopupPageProperty, value);
        }

        public ClickStragety ClickStragety
        {
            get => (ClickStragety)GetValue(ClickStragetyProperty);
            set => SetValue(ClickStragetyProperty, value);
        }

        public View AnchorView
        {
            get => (View)GetValue(AnchorViewProperty);
            set => SetValue(AnchorViewProperty, value);
        }
        
        public RelativeDisplay RelativeDisplayToAnchorView
        {
            get => (RelativeDisplay)GetValue(RelativeDisplayToAnchorViewProperty);
            set => SetValue(RelativeDisplayToAnchorViewProperty, value);
        }

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            var showPopupCommand = new Command(OnClick);
            if (ClickStragety == ClickStragety.Command)
            {
                // Reflection looks up a public property named Command on the runtime type, so any
                // view exposing one works; whatever command it held before is replaced.
                var commandProperty = view.GetType().GetProperty("Command");
                if (commandProperty == null) throw new Exception($"No Command property available for that view. Use Tap {nameof(ClickStragety)} instead");

                commandProperty.SetValue(view, showPopupCommand);
            }
            else
            {
                var tapGestureReconizer = new TapGestureRecognizer { Command = showPopupCommand };
                view.GestureRecognizers.Add(tapGestureReconizer);

                // Removal of the recognizer is handed to the behavior's Disposables, so disposing
                // that collection takes the tap wiring off the view again.
                System.Reactive.Disposables.Disposable
                    .Create(() => { view.GestureRecognizers.Remove(tapGestureReconizer); })
                    .DisposeWith(Disposables);
            }
        }

        private void OnClick()
        {
            var popupNavigation = PopupNavigation.Instance;
            var page = PopupPage;

            // Skipping a page already on the popup stack keeps repeated clicks from pushing the
            // same instance twice.
            if (page == null || popupNavigation.PopupStack.Contains(page)) return;

            if (AnchorView != null)
            {
                var (x, y) = AnchorView.GetScreenCoordinates();

                var containerPage = AnchorView.ParentPage();
                var rootPage = Application.Current.GetCurrentPage();
                // The anchor's own page is used when it is wider than the current page; a null
                // containing page makes the lifted comparison false, which falls back to the
                // current page.
                var hasParentCasting = containerPage?.Width > rootPage.Width;
                var parentPage = hasParentCasting ? containerPage : rootPage;

                var displayInfo = DeviceDisplay.MainDisplayInfo;
                // Falls back to the display size in device-independent units when the page has no
                // positive size or does not extend past the anchor; e.g. 1080 pixels at density 3
                // gives 360.
                double parentWidth = parentPage?.Width > 0 && parentPage.Width > x ? parentPage.Width : displayInfo.Width / displayInfo.Density;
                double parentHeight = parentPage?.Height > 0 && parentPage.Height > y ? parentPage.Height : displayInfo.Height / displayInfo.Density;

                // Distance from the anchor's right edge to the parent's right edge, corrected by
                // the margin difference; e.g. width 360, x 200, anchor width 100 and zero margins
                // give 60, so a right margin of 60 lines the popup up with the anchor's right
                // edge.
                var xInsetToAnchorView = parentWidth - (x + AnchorView.Bounds.Width + (AnchorView.Margin.Right - AnchorView.Margin.Left));

                if (page is IPopupPage popupPage)
                {
                    switch (RelativeDisplayToAnchorView)
                    {
                        case RelativeDisplay.Top:
                            {
                                // A bottom margin of parentHeight - y makes the content end at the
                                // anchor's top edge; e.g. height 640 and y 500 give 140.
                                popupPage.PopupContentMargin = popupPage.PopupContentMargin
                                    .SetValue(Edge.Right, xInsetToAnchorView)
                                    .SetValue(Edge.Bottom, parentHeight - y);
                            }
                            break;
                        case RelativeDisplay.Bottom:
                            {
                                // A top margin of y plus the anchor height starts the content just
                                // below the anchor.
                                popupPage.PopupContentMargin = popupPage.PopupContentMargin
                                    .SetValue(Edge.Right, xInsetToAnchorView)
                                    .SetValue(Edge.Top, y + AnchorView.Bounds.Height);
                            }
                            break;
                    }
                }
            }

            // Pages that are not IPopupPage are still pushed, only without anchor positioning.
            popupNavigation.PushAsync(page);
        }
    }
}
