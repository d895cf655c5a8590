// Stands in for AndroidX.Core.Graphics.Drawable.DrawableCompat: a drawable is its own wrapper and keeps its tint.
namespace AndroidX.Core.Graphics.Drawable
{
    public partial class DrawableCompat : Java.Lang.Object
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;

        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint) => drawable.SetTint(tint);
    }
}
