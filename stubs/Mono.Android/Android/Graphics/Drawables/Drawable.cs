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

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
