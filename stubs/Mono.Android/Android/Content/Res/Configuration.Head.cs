// Stands in for Android.Content.Res.Configuration's orientation: the host's one screen is upright.
namespace Android.Content.Res
{
    public partial class Configuration
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }
}
