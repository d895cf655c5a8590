using CarouselView.FormsPlugin.Abstractions;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// The carousel the toolkit's views page through; a platform renderer may replace how it draws.
    /// </summary>
    public class CarouselView : CarouselViewControl
    {
    }
}
