namespace TalreRen.Toolkit.XF.Resources.FontIcon
{
    /// <summary>
    /// Finds the font icon registered under a key.
    /// </summary>
    public interface IFontIconResolver
    {
        bool TryGetFontIcon(string key, out TalreRen.Toolkit.XF.Controls.FontIcon fontIcon);
    }
}
