// Stands in for Android.Graphics.Drawables' GradientDrawable (a shape keeps its kind and corner radii; its colour is the plain piece's) and
// BitmapDrawable (the bitmap it shows). Nothing is drawn.
namespace Android.Graphics.Drawables
{
    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public partial class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }

        public float[] CornerRadii { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetColor(Android.Content.Res.ColorStateList colorStateList) => Color = new Android.Graphics.Color(colorStateList.DefaultColor);

        public void SetCornerRadii(float[] radii) => CornerRadii = radii;
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3
    }
}
