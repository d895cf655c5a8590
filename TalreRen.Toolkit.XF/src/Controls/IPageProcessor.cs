using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Adjusts a page before it is embedded in another view.
    /// </summary>
    public interface IPageProcessor
    {
        void Process(Page page);
    }
}
