namespace TalreRen.Toolkit.XF.Controls
{
	/// <summary>
	/// Plain data holder: Glyph is text drawn in FontFamily at FontSize.
	/// </summary>
	public class FontIcon
	{
		/// <summary>
		/// Gets or sets the FontFamily value.
		/// </summary>
		public string FontFamily { get; set; }

		/// <summary>
		/// Gets or sets the FontSize value.
		/// </summary>
		public double FontSize { get; set; }

		/// <summary>
		/// Gets or sets the Glyph value.
		/// </summary>
		public string Glyph { get; set; }
	}
}
