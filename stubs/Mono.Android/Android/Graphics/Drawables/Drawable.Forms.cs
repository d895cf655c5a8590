// Stands in for Android.Graphics.Drawables' GradientDrawable (a shape keeps its kind, colour and corner radii) and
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

        public Android.Content.Res.ColorStateList Color { get; private set; }

        public float[] CornerRadii { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetColor(Android.Content.Res.ColorStateList colorStateList) => Color = colorStateList;

        public void SetColor(int argb) => Color = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(argb));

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
