/*
 * Loading overlay built on the popup base, so it keeps the back-button handling. It exposes a
 * caption and an animation stream as one-way bindable properties, both null by default. The CLR
 * properties only read and write those stored bindable values.
 */
using System.IO;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.Overlay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPopupOverlay : BasePopupOverlay
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(LoadingPopupOverlay), null,
                BindingMode.OneWay);

        public static readonly BindableProperty LottieAnimationStreamProperty =
            BindableProperty.Create(nameof(LottieAnimationStream), typeof(Stream), typeof(LoadingPopupOverlay), null,
                BindingMode.OneWay);

        public LoadingPopupOverlay()
        {
            // Loads the compiled XAML. Elements defined there don't exist until this call returns.
            InitializeComponent();
        }

        public string Text
        {
            get
            {
                return (string) GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public Stream LottieAnimationStream
        {
            get
            {
                return (Stream) GetValue(LottieAnimationStreamProperty);
            }
            set
            {
                SetValue(LottieAnimationStreamProperty, value);
            }
        }
    }
}
