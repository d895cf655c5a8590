/*
 * Extends CollectionView with one bindable double, GroupHeaderHeightFallback, which reads as 30
 * until set; the class only stores and exposes it.
 */
using Xamarin.Forms;


namespace TalreRen.Toolkit.XF.Controls {
    public class CompatibilityCollectionView : CollectionView {
        public static readonly BindableProperty GroupHeaderHeightFallbackProperty = BindableProperty.Create(nameof(GroupHeaderHeightFallback), typeof(double), typeof(CompatibilityCollectionView), 30d);

        public double GroupHeaderHeightFallback {
            get { return (double)GetValue(GroupHeaderHeightFallbackProperty); }
            set { SetValue(GroupHeaderHeightFallbackProperty, value); }
        }
    }
}
