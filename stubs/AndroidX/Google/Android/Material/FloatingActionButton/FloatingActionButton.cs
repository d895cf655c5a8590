// Stands in for Material's FloatingActionButton: an image button keeping its image and tint.
using Android.Content;

namespace Google.Android.Material.FloatingActionButton
{
    public partial class FloatingActionButton : global::Android.Widget.ImageButton
    {
        public FloatingActionButton(Context context)
            : base(context)
        {
        }

        public global::Android.Content.Res.ColorStateList BackgroundTintList { get; set; }

        public int Size { get; set; }
    }
}
