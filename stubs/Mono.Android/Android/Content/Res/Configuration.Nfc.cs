// Stands in for Android.Content.Res.Configuration.Orientation: the host screen is portrait unless set otherwise.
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
