namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Told when a link in a text is clicked.
    /// </summary>
    public interface ILinkClickListener
    {
        /// <returns><c>true</c> to cancel the default handling of the link.</returns>
        bool OnLinkClicked(string link);
    }
}
