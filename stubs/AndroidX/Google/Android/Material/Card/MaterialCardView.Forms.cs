// Stands in for Google.Android.Material.Card.MaterialCardView: a card keeping its stroke width. Nothing is drawn.
using Android.Content;

namespace Google.Android.Material.Card
{
    public partial class MaterialCardView : global::Android.Widget.FrameLayout
    {
        public MaterialCardView(Context context)
            : base(context)
        {
        }

        public int StrokeWidth { get; set; }
    }
}
