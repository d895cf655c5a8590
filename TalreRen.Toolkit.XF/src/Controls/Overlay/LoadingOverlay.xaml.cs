/*
 * Provides a loading overlay view whose layout comes from its XAML partial, exposing a message
 * text, a Lottie animation stream and a card frame style as bindable properties. The class itself
 * only stores these three values. Setting them in XAML or by binding passes them through GetValue
 * and SetValue.
 */
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls.Overlay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingOverlay : ContentView
    {
        /// <summary>Bindable property for <see cref="Text"/>.</summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(LoadingOverlay));
        /// <summary>Bindable property for <see cref="LottieAnimationStream"/>.</summary>
        public static readonly BindableProperty LottieAnimationStreamProperty =
            BindableProperty.Create(nameof(LottieAnimationStream), typeof(Stream), typeof(LoadingOverlay));
        /// <summary>Bindable property for <see cref="CardViewMaterialFrameStyle"/>.</summary>
        public static readonly BindableProperty CardViewMaterialFrameStyleProperty =
            BindableProperty.Create(nameof(CardViewMaterialFrameStyle), typeof(Style), typeof(LoadingOverlay));

        public LoadingOverlay()
        {
            // Builds the XAML-defined child views, so the overlay has no content until this
            // generated method has run.
            InitializeComponent();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        /// <summary>
        /// Only the reference to the stream is stored. This class neither opens, rewinds nor
        /// disposes it, so the caller keeps ownership.
        /// </summary>
        public Stream LottieAnimationStream
        {
            get => (Stream)GetValue(LottieAnimationStreamProperty);
            set => SetValue(LottieAnimationStreamProperty, value);
        }
        /// <summary>
        /// Accepts any Style object, including null.
        /// </summary>
        public Style CardViewMaterialFrameStyle
        {
            get => (Style)GetValue(CardViewMaterialFrameStyleProperty);
            set => SetValue(CardViewMaterialFrameStyleProperty, value);
        }
    }
}
