/*
 * Builds a vertical StackLayout in code: a LottieAnimationView 100 units high above a centred
 * Label. Both are bound with this control as their source, so a page sets Text and
 * LottieAnimationStream without the inner views seeing its BindingContext.
 */
using System.IO;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls.Overlay
{
    /// <summary>
    /// Body of a loading overlay: the Lottie animation from LottieAnimationStream above the Text.
    /// </summary>
    public class LoadingOverlayContent : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(LoadingOverlayContent));

        /// <summary>
        /// Holds the Stream itself; this view neither opens nor disposes it and only hands it on
        /// through the animation view's binding.
        /// </summary>
        public static readonly BindableProperty LottieAnimationStreamProperty =
            BindableProperty.Create(nameof(LottieAnimationStream), typeof(Stream), typeof(LoadingOverlayContent));

        public LoadingOverlayContent()
        {
            var animationView = new LottieAnimationView { HeightRequest = 100 };
            animationView.SetBinding(LottieAnimationView.LottieAnimationStreamProperty, new Binding(nameof(LottieAnimationStream), source: this));

            var label = new Label { HorizontalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

            Content = new StackLayout { Children = { animationView, label } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Stream LottieAnimationStream
        {
            get => (Stream)GetValue(LottieAnimationStreamProperty);
            set => SetValue(LottieAnimationStreamProperty, value);
        }
    }
}
