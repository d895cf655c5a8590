namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Page that tells whether it is on screen.
    /// </summary>
    public interface IPage
    {
        bool IsDisplayed { get; }
    }
}
