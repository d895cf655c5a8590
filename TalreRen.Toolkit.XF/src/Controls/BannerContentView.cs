/*
 * A compiled-XAML banner that exposes its named frame, label and button container to callers, and
 * carries one style property for the frame and one for the label. The exposed members read fields
 * that InitializeComponent assigns.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BannerContentView : ContentView
    {
        public BannerContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These return the same instances built by InitializeComponent, not copies.
        /// </summary>
        public MaterialFrame Frame => MaterialFrame;

        public Label TextLabel => Label;

        /// <summary>
        /// This is the container's live child list, so adding or removing views here changes the
        /// banner's buttons directly.
        /// </summary>
        public System.Collections.Generic.IList<View> Buttons => ButtonContainer.Children;

        /// <summary>
        /// Both style properties default to null.
        /// </summary>
        public static readonly BindableProperty BannerMaterialFrameStyleProperty = BindableProperty.Create(
            propertyName: "BannerMaterialFrameStyle",
            returnType: typeof(Style),
            declaringType: typeof(BannerContentView),
            defaultValue: default(Style));

        public Style BannerMaterialFrameStyle
        {
            set { SetValue(BannerMaterialFrameStyleProperty, value); }
            get { return (Style)GetValue(BannerMaterialFrameStyleProperty); }
        }

        public static readonly BindableProperty BannerLabelStyleProperty = BindableProperty.Create(
            propertyName: "BannerLabelStyle",
            returnType: typeof(Style),
            declaringType: typeof(BannerContentView),
            defaultValue: default(Style));

        public Style BannerLabelStyle
        {
            set { SetValue(BannerLabelStyleProperty, value); }
            get { return (Style)GetValue(BannerLabelStyleProperty); }
        }
    }
}
