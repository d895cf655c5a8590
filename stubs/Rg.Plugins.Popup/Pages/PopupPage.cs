// Stands in for Rg.Plugins.Popup's PopupPage: a page shown over the current one through
// PopupNavigation.
using System.Windows.Input;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty BackgroundClickedCommandProperty =
            BindableProperty.Create(nameof(BackgroundClickedCommand), typeof(ICommand), typeof(PopupPage));

        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasKeyboardOffsetProperty =
            BindableProperty.Create(nameof(HasKeyboardOffset), typeof(bool), typeof(PopupPage), true);

        /// <summary>
        /// Defaults to null here, so a page gets no animation unless one is set; Rg.Plugins.Popup
        /// defaults it to a ScaleAnimation.
        /// </summary>
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));

        public ICommand BackgroundClickedCommand
        {
            get => (ICommand)GetValue(BackgroundClickedCommandProperty);
            set => SetValue(BackgroundClickedCommandProperty, value);
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool HasSystemPadding
        {
            get => (bool)GetValue(HasSystemPaddingProperty);
            set => SetValue(HasSystemPaddingProperty, value);
        }

        public bool HasKeyboardOffset
        {
            get => (bool)GetValue(HasKeyboardOffsetProperty);
            set => SetValue(HasKeyboardOffsetProperty, value);
        }

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>
        /// A tap outside the content: runs BackgroundClickedCommand, and the popup closes when
        /// OnBackgroundClicked answers true.
        /// </summary>
        public void SendBackgroundClick()
        {
            if (BackgroundClickedCommand?.CanExecute(null) == true)
            {
                BackgroundClickedCommand.Execute(null);
            }

            if (OnBackgroundClicked())
            {
                Services.PopupNavigation.Instance.RemovePageAsync(this);
            }
        }

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        protected virtual void OnAppearingAnimationBegin()
        {
        }

        protected virtual void OnAppearingAnimationEnd()
        {
        }

        protected virtual void OnDisappearingAnimationBegin()
        {
        }

        protected virtual void OnDisappearingAnimationEnd()
        {
        }

        /// <summary>
        /// Calls the begin and end hooks back to back and never plays Animation, where
        /// Rg.Plugins.Popup runs the page's animation between the two hooks.
        /// </summary>
        internal void SendAppearingAnimation()
        {
            OnAppearingAnimationBegin();
            OnAppearingAnimationEnd();
        }

        internal void SendDisappearingAnimation()
        {
            OnDisappearingAnimationBegin();
            OnDisappearingAnimationEnd();
        }
    }
}
