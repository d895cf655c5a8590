// Stands in for Android.Graphics.Drawables.Drawable: what is set on it is kept; nothing is drawn.
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        public Color? TintColor { get; private set; }

        public virtual void SetTint(int tintColor) => TintColor = new Color(tintColor);
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
