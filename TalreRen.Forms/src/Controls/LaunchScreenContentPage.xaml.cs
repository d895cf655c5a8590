/*
 * Shows a launch animation and, once it finishes, starts the activity indicator; the finish
 * handler is attached at construction and detached when the page disappears.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LaunchScreenContentPage : ContentPage
    {
        public LaunchScreenContentPage()
        {
            InitializeComponent();

            LottieAnimationView.OnFinishedAnimation += AnimationView_OnFinishedAnimation;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Detaching here means a finish that arrives after the page is gone no longer starts
            // the indicator.
            LottieAnimationView.OnFinishedAnimation -= AnimationView_OnFinishedAnimation;
        }

        private void AnimationView_OnFinishedAnimation(object sender, EventArgs e)
        {
            ActivityIndicator.IsRunning = true;
        }
    }
}
