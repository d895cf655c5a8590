// Stands in for Android.Graphics.Drawables.Drawable: what is set on it is kept; nothing is drawn.
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        protected Drawable()
        {
        }

        public Color? TintColor { get; private set; }

        public virtual void SetTint(int tintColor) => TintColor = new Color(tintColor);

        /// <summary>
        /// Drawables share no state here, so a drawable is already its own mutable copy.
        /// </summary>
        public virtual Drawable Mutate() => this;

        public virtual int Alpha { get; set; } = 255;
    }

    /// <summary>
    /// A drawable of the app's resources, by its id and name.
    /// </summary>
    public partial class ResourceDrawable : Drawable
    {
        public ResourceDrawable(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }
    }

    public partial class GradientDrawable : Drawable
    {
        public Color Color { get; private set; }

        public int StrokeWidth { get; private set; }

        public Color StrokeColor { get; private set; }

        public float CornerRadius { get; set; }

        public void SetColor(int argb) => Color = new Color(argb);

        public void SetStroke(int width, int color)
        {
            StrokeWidth = width;
            StrokeColor = new Color(color);
        }

        public void SetCornerRadius(float radius) => CornerRadius = radius;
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
