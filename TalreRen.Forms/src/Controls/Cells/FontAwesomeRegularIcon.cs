namespace TalreRen.Forms.Controls.Cells
{
    /// <summary>
    /// Glyphs of the Font Awesome regular icon font that the views show as button text.
    /// </summary>
    public static class FontAwesomeRegularIcon
    {
        public const string AngleDown = "\uf107";

        public const string XMark = "\uf00d";
    }
}
